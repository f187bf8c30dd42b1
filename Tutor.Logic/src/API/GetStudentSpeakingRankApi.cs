/*
 * GETs the team ranking by average speaking stars of a speaking card.
 */
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class GetStudentSpeakingRankApi : BaseGetApi<TeamAvgStarRankVo>
    {
        private readonly int _episodeId;
        private readonly int _teamId;
        /// <summary>
        /// The card id is a long while episode and team are ints, matching the URL builder's
        /// parameters.
        /// </summary>
        private readonly long _cardId;

        public GetStudentSpeakingRankApi(int episodeId, int teamId, long cardId)
        {
            _episodeId = episodeId;
            _teamId = teamId;
            _cardId = cardId;
        }

        /// <summary>
        /// Passes episode, team and card in that order; the fields never change after construction,
        /// so every send from one instance uses the same URL.
        /// </summary>
        protected override string RequestUrl => UrlFactory.GetStudentTeamAvgStarRankUrl(_episodeId, _teamId, _cardId);
    }
}
