/*
 * GETs the ranking of students by correct answers in a quiz, typed as CorrectCountRankVo.
 */
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class GetCorrectCountRankApi : BaseGetApi<CorrectCountRankVo>
    {
        private readonly int _episodeId;
        private readonly long _quizId;
        private readonly int _teamId;

        public GetCorrectCountRankApi(int episodeId, long quizId, int teamId)
        {
            _episodeId = episodeId;
            _quizId = quizId;
            _teamId = teamId;
        }

        protected override string RequestUrl => UrlFactory.FormatCorrectCountRankUrl(_episodeId, _quizId, _teamId);
    }
}
