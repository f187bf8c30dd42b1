/*
 * Read-only access to a lesson detail value object.
 */
namespace Tutor.Foundation.Service
{
    using Tutor.Foundation.Json;

    public interface ILessonService
    {
        LessonDetailVo LessonDetail { get; }
    }
}
