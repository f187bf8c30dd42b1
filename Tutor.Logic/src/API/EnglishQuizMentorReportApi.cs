/*
 * GETs the mentor's English quiz report for a set of teams, passing episode id, quiz id and team
 * ids to the URL builder.
 */
using System.Collections.Generic;
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class EnglishQuizMentorReportApi : BaseGetApi<MentorQuizReportVo>
    {
        private readonly int _episodeId;
        private readonly long _quizId;
        /// <summary>
        /// The caller's list is kept by reference, so changes to it before RequestUrl is read
        /// change the URL.
        /// </summary>
        private readonly List<int> _teamIds;
        public EnglishQuizMentorReportApi(int episodeId, long quizId, List<int> teamIds)
        {
            _episodeId = episodeId;
            _quizId = quizId;
            _teamIds = teamIds;
        }

        protected override string RequestUrl => UrlFactory.GetEnglishQuizMentorReportUrl(_episodeId, _quizId, _teamIds);
    }
}
