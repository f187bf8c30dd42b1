/*
 * Report for one live quiz as the mentor sees it: its id, its start time and one
 * TeamSummaryReportVo per team.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class LiveQuizMentorReportVo : ObservableObject
    {
        private int _livequizId;
        /// <summary>
        /// Kept as a raw long. Nothing here turns it into a DateTime, whereas
        /// OssCredential.ExpireTime goes through a converter.
        /// </summary>
        private long _startTime;
        /// <summary>
        /// Null when the JSON omits it or sends null, so check for null before iterating.
        /// </summary>
        private TeamSummaryReportVo[] _teamSummaryReports;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "livequizId")]
        public int LivequizId
        {
            get { return _livequizId; }
            set { Set(ref _livequizId, value, "LivequizId"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "startTime")]
        public long StartTime
        {
            get { return _startTime; }
            set { Set(ref _startTime, value, "StartTime"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "teamSummaryReports")]
        public TeamSummaryReportVo[] TeamSummaryReports
        {
            get { return _teamSummaryReports; }
            set { Set(ref _teamSummaryReports, value, "TeamSummaryReports"); }
        }
    }
}
