/*
 * GETs the team score ranking of an episode for a given rank id, typed as
 * EpisodeTeamScoreRankListVo.
 */
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class EpisodeTeamScoreRankListApi : BaseGetApi<EpisodeTeamScoreRankListVo>
    {
        private readonly int _episodeId;
        private readonly long _rankId;
        public EpisodeTeamScoreRankListApi(int episodeId, long rankId)
        {
            _episodeId = episodeId;
            _rankId = rankId;
        }

        /// <summary>
        /// Rebuilt from the two stored ids on each read.
        /// </summary>
        protected override string RequestUrl => UrlFactory.FormatEpisodeTeamScoreRankListUrl(_episodeId,_rankId);
    }
}
