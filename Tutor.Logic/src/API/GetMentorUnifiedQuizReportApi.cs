/*
 * GETs the mentor's report of a quiz over the mentor's teams, typed as MentorQuizReportVo.
 */
using System.Collections.Generic;
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class GetMentorUnifiedQuizReportApi : BaseGetApi<MentorQuizReportVo>
    {
        private readonly int _episodeId;
        private readonly long _quizId;
        /// <summary>
        /// The list is kept by reference, so changes the caller makes before a send show up in the
        /// URL.
        /// </summary>
        private readonly List<int> _teamIds;

        public GetMentorUnifiedQuizReportApi(int episodeId, long quizId, List<int> teamIds)
        {
            _episodeId = episodeId;
            _quizId = quizId;
            _teamIds = teamIds;
        }

        /// <summary>
        /// This is evaluated on each read, so the URL is rebuilt from the current fields whenever a
        /// send asks for it.
        /// </summary>
        protected override string RequestUrl => UrlFactory.GetMentorUnifiedQuizReport(_episodeId, _quizId, _teamIds);
    }
}
