/*
 * GETs the student's report of one homework (answers, correct ratio, ranks) as HomeworkReportVo.
 */
using System;
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    /// <summary>
    /// Implements IDisposable so a using block or an explicit Dispose call runs the inherited
    /// Cleanup once the caller is done with it.
    /// </summary>
    public class HomeworkReportApi : BaseGetApi<HomeworkReportVo>, IDisposable
    {
        private readonly int _homeworkId;
        private readonly int _episodeId;
        private readonly int _lessonId;

        public HomeworkReportApi(int homeworkId, int episodeId, int lessonId)
        {
            _homeworkId = homeworkId;
            _episodeId = episodeId;
            _lessonId = lessonId;
        }

        /// <summary>
        /// The three ids are readonly and set only in the constructor, so every request from one
        /// instance targets the same URL.
        /// </summary>
        protected override string RequestUrl => UrlFactory.FormatHomeworkReportUrl(_homeworkId, _episodeId, _lessonId);

        public void Dispose()
        {
            Cleanup();
        }
    }
}
