/*
 * GETs the teacher report for one English quiz, identified by episode id and quiz id, as
 * EnQuizTeacherReportVo.
 */
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class EnglishQuizTeacherReportApi : BaseGetApi<EnQuizTeacherReportVo>
    {
        private readonly int _episodeId;
        private readonly long _quizId;
        public EnglishQuizTeacherReportApi(int episodeId, long quizId)
        {
            _episodeId = episodeId;
            _quizId = quizId;
        }
        /// <summary>
        /// Recomputed from the stored ids on each read.
        /// </summary>
        protected override string RequestUrl => UrlFactory.GetEnglishQuizTeacherReportUrl(_episodeId, _quizId);
    }
}
