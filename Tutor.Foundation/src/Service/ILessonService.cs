/*
 * Read-only LessonDetailVo property behind the lesson report.
 */
using Tutor.Foundation.Json;

namespace Tutor.Foundation.Service
{
    /// <summary>
    /// 课程报告
    /// </summary>
    public interface ILessonService
    {
        LessonDetailVo LessonDetail { get; }
    }
}
