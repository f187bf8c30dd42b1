/*
 * GETs the student's latest reward score in an episode (and team), typed as RewardVo.
 */
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class GetLatestScoreApi : BaseGetApi<RewardVo>
    {
        private readonly int _episodeId;
        private readonly int _teamId;

        public GetLatestScoreApi(int episodeId, int teamId = 0)
        {
            _episodeId = episodeId;
            _teamId = teamId;
        }

        protected override string RequestUrl => UrlFactory.FormatGetLatestScoreUrl(_episodeId, _teamId);
    }
}
