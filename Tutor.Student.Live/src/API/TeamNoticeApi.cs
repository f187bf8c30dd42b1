/*
 * GETs the latest notice of the student's team in a lesson as TeamNoticeVo.
 */
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class TeamNoticeApi : BaseGetApi<TeamNoticeVo>
    {
        private readonly int _lessonId;

        public TeamNoticeApi(int lessonId)
        {
            _lessonId = lessonId;
        }

        protected override string RequestUrl => UrlFactory.FormatTeamNoticeUrl(_lessonId);
    }
}
