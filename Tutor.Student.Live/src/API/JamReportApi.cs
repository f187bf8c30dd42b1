/*
 * GETs the student's report of one jam (exam) of a lesson (jams/{id}/report) as JamReportVo.
 */
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class JamReportApi : BaseGetApi<JamReportVo>
    {
        private readonly int _jamId;
        private readonly int _lessonId;

        public JamReportApi(int jamId, int lessonId)
        {
            _jamId = jamId;
            _lessonId = lessonId;
        }

        protected override string RequestUrl => UrlFactory.FormatJamReportUrl(_jamId, _lessonId);
    }
}
