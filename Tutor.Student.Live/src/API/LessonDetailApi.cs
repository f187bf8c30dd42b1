/*
 * GETs a lesson's basic details (outline with its agenda items, teachers, team, web tab URLs) as LessonDetailVo.
 */
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class LessonDetailApi : BaseGetApi<LessonDetailVo>
    {
        private readonly int _lessonId;

        public LessonDetailApi(int lessonId)
        {
            _lessonId = lessonId;
        }

        protected override string RequestUrl => UrlFactory.FormatLessonDetailUrl(_lessonId);
    }
}
