/*
 * Read-only EntranceExamReportVo property for the entrance exam report.
 */
using Tutor.Foundation.Json;

namespace Tutor.Foundation.Service
{
    /// <summary>
    /// 入学考节目单
    /// </summary>
    public interface IEntranceExamReportService
    {
        EntranceExamReportVo EntranceExamReport { get; }
    }
}
