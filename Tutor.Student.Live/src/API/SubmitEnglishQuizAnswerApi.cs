/*
 * POSTs a student's answer to a single-question English quiz: the team's quiz in a large room,
 * the room's quiz in a small room (teamId 0).
 */
using Newtonsoft.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class EnglishQuizAnswerParam
    {
        // The chosen option's index (0 = A).
        [JsonProperty("answer")]
        public int Answer { get; set; }
    }

    public class SubmitEnglishQuizAnswerApi : BasePostApi<EnglishQuizAnswerParam, object>
    {
        private readonly int _episodeId;
        private readonly int _teamId;
        private readonly long _quizId;

        public SubmitEnglishQuizAnswerApi(int episodeId, int teamId, long quizId)
        {
            _episodeId = episodeId;
            _teamId = teamId;
            _quizId = quizId;
        }

        protected override string RequestUrl => _teamId == 0
            ? UrlFactory.PostSmallEnglishQuizStudentAnswerUrl(_episodeId, _quizId)
            : UrlFactory.PostLessonEnglishQuizStudentAnswerUrl(_episodeId, _teamId, _quizId);
    }
}
