/*
 * Read-only access to a homework report value object.
 */
namespace Tutor.Foundation.Service
{
    using Tutor.Foundation.Json;

    public interface IHomeworkReportService
    {
        HomeworkReportVo HomeworkReport { get; }
    }
}
