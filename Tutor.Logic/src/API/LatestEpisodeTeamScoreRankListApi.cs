/*
 * GETs the latest team score ranking of an episode, typed as EpisodeTeamScoreRankListVo.
 */
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    /// <summary>
    /// The GET base parses the reply into EpisodeTeamScoreRankListVo.
    /// </summary>
    public class LatestEpisodeTeamScoreRankListApi : BaseGetApi<EpisodeTeamScoreRankListVo>
    {
        private readonly int _episodeId;
        private readonly int _teamId;

        public LatestEpisodeTeamScoreRankListApi(int episodeId, int teamId)
        {
            _episodeId = episodeId;
            _teamId = teamId;
        }

        /// <summary>
        /// Built from the episode and team fixed at construction, so repeated sends from one
        /// instance hit the same URL.
        /// </summary>
        protected override string RequestUrl => UrlFactory.FormatLatestEpisodeTeamScoreRankListUrl(_episodeId, _teamId);
    }
}
