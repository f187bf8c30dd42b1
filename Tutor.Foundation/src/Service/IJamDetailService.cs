/*
 * Read-only LessonJamDetailVo property.
 */
using Tutor.Foundation.Json;

namespace Tutor.Foundation.Service
{
    /// <summary>
    /// 授课焦点详情
    /// </summary>
    public interface IJamDetailService
    {
        LessonJamDetailVo JamDetail { get; }
    }
}
