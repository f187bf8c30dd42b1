/*
 * Two GET requests for a student's English quiz report, both typed as EnglishQuizReportVo. The
 * lesson variant addresses the quiz by episode, team and quiz id; the Small variant uses only
 * episode and quiz id.
 */
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class LessonEnglishQuizStudentReportApi: BaseGetApi<EnglishQuizReportVo>
    {
        private readonly int _episodeId;
        private readonly int _teamId;
        private readonly long _quizId;
        public LessonEnglishQuizStudentReportApi(int episodeId, int teamId, long quizId)
        {
            _episodeId = episodeId;
            _teamId = teamId;
            _quizId = quizId;
        }
        /// <summary>
        /// Built from the constructor values each time it is read.
        /// </summary>
        protected override string RequestUrl => UrlFactory.GetLessonEnglishQuizStudentReportUrl(_episodeId,_teamId,_quizId);
    }

    public class SmallEnglishQuizStudentReportApi : BaseGetApi<EnglishQuizReportVo>
    {
        private readonly int _episodeId;
        private readonly long _quizId;
        public SmallEnglishQuizStudentReportApi(int episodeId, long quizId)
        {
            _episodeId = episodeId;
            _quizId = quizId;
        }
        protected override string RequestUrl => UrlFactory.GetSmallEnglishQuizStudentReportUrl(_episodeId,_quizId);
    }
}
