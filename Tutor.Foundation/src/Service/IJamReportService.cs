/*
 * Read-only JamReportVo property. See IJamDetailService for the detail type.
 */
using Tutor.Foundation.Json;

namespace Tutor.Foundation.Service
{
    /// <summary>
    /// 授课焦点
    /// </summary>
    public interface IJamReportService
    {
        JamReportVo JamReport { get; }
    }
}
