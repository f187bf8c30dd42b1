/*
 * GETs the team correct-rate ranking for an English quiz, addressed by episode, team and quiz id
 * and typed as UnifiedQuizTeamCorrectRateRankVo.
 */
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class EnglishQuizTeamCorrectRatioApi : BaseGetApi<UnifiedQuizTeamCorrectRateRankVo>
    {
        private readonly int _episodeId;
        private readonly int _teamId;
        private readonly long _quizId;

        public EnglishQuizTeamCorrectRatioApi(int episodeId, int teamId, long quizId)
        {
            _episodeId = episodeId;
            _teamId = teamId;
            _quizId = quizId;
        }

        /// <summary>
        /// The three ids are fixed at construction and passed to UrlFactory on each read.
        /// </summary>
        protected override string RequestUrl => UrlFactory.GetEnglishQuizTeamCorrectRatioUrl(_episodeId,_teamId,_quizId);
    }
}
