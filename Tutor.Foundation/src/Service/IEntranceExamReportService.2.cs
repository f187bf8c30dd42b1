/*
 * Read-only access to an entrance exam report value object.
 */
namespace Tutor.Foundation.Service
{
    using Tutor.Foundation.Json;

    public interface IEntranceExamReportService
    {
        EntranceExamReportVo EntranceExamReport { get; }
    }
}
