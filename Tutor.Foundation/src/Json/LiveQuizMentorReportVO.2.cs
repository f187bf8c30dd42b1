/*
 * Mentor-side report of one live quiz: its id, its start time and one summary per team.
 */
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class LiveQuizMentorReportVo
    {
        /// <summary>
        /// The JSON key here is "livequizId", unlike "liveQuizId" in the team summaries. StartTime
        /// stays a raw long with no converter.
        /// </summary>
        [JsonProperty(PropertyName = "livequizId", NullValueHandling = NullValueHandling.Ignore)]
        public int LivequizId { get; set; }

        [JsonProperty(PropertyName = "startTime", NullValueHandling = NullValueHandling.Ignore)]
        public long StartTime { get; set; }

        [JsonProperty(PropertyName = "teamSummaryReports", NullValueHandling = NullValueHandling.Ignore)]
        public TeamSummaryReportVo[] TeamSummaryReports { get; set; }
    }
}
