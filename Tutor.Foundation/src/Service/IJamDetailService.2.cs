/*
 * Read-only access to a LessonJamDetailVo.
 */
namespace Tutor.Foundation.Service
{
    using Tutor.Foundation.Json;

    public interface IJamDetailService
    {
        LessonJamDetailVo JamDetail { get; }
    }
}
