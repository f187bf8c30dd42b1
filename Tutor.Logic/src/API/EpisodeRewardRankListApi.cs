/*
 * GETs the leading students of a team's reward ranking in one episode.
 */
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class EpisodeRewardRankListApi : BaseGetApi<EpisodeRewardRankListVo>
    {
        private readonly int _episodeId;
        private readonly int _teamId;

        public EpisodeRewardRankListApi(int episodeId, int teamId)
        {
            _episodeId = episodeId;
            _teamId = teamId;
        }

        protected override string RequestUrl => UrlFactory.FormatEpisodeRankListUrl(_episodeId, _teamId);
    }
}
