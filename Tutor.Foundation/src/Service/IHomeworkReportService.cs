/*
 * Read-only HomeworkReportVo property for the homework report.
 */
using Tutor.Foundation.Json;

namespace Tutor.Foundation.Service
{
    /// <summary>
    /// 检测报告
    /// </summary>
    public interface IHomeworkReportService
    {
        HomeworkReportVo HomeworkReport { get; }
    }
}
