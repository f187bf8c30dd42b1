/*
 * Exposes a StudentEpisodePage object through a read-only property; nothing here sets it.
 */
using Tutor.Foundation.Json;

namespace Tutor.Foundation.Service
{
    public interface IStudentEpisodePageService
    {
        /// <summary>
        /// 主要包含教室的所有event，以及留学生是否是测试生
        /// </summary>
        StudentEpisodePage StudentEpisodePage
        {
            get;
        }
    }
}
