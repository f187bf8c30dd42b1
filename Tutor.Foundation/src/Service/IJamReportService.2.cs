/*
 * Read-only access to a JamReportVo.
 */
namespace Tutor.Foundation.Service
{
    using Tutor.Foundation.Json;

    public interface IJamReportService
    {
        JamReportVo JamReport { get; }
    }
}
