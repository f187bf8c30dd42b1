/*
 * GETs one jam (exam) of a lesson (tutor-student-jam/win/jams/{id}) as LessonJamDetailVo.
 */
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class LessonJamDetailApi : BaseGetApi<LessonJamDetailVo>
    {
        private readonly int _jamId;
        private readonly int _lessonId;

        /// <summary>
        /// Both ids are ints, so swapped arguments still compile but request the wrong jam; jamId
        /// comes first here and in the URL call.
        /// </summary>
        public LessonJamDetailApi(int jamId, int lessonId)
        {
            _jamId = jamId;
            _lessonId = lessonId;
        }

        protected override string RequestUrl => UrlFactory.FormatJamDetailUrl(_jamId, _lessonId);
    }
}
