/*
 * Summarizes one team's results in a live quiz: the team's id and name, its average correct rate,
 * how many users submitted, and per-question stats.
 */
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class TeamSummaryReportVo
    {
        /// <summary>
        /// A raw double as received, with no percentage conversion in this class.
        /// </summary>
        [JsonProperty(PropertyName = "avgCorrectRate", NullValueHandling = NullValueHandling.Ignore)]
        public double AvgCorrectRate { get; set; }

        [JsonProperty(PropertyName = "liveQuizId", NullValueHandling = NullValueHandling.Ignore)]
        public long LiveQuizId { get; set; }

        [JsonProperty(PropertyName = "teamId", NullValueHandling = NullValueHandling.Ignore)]
        public int TeamId { get; set; }

        [JsonProperty(PropertyName = "teamName", NullValueHandling = NullValueHandling.Ignore)]
        public string TeamName { get; set; }

        /// <summary>
        /// Each entry carries one question's correct ratio and correct answer for this team. The
        /// array is null when the JSON omits it.
        /// </summary>
        [JsonProperty(PropertyName = "teamQuizQuestionStats", NullValueHandling = NullValueHandling.Ignore)]
        public LiveQuizQuestionSimpleStateVo[] TeamQuizQuestionStats { get; set; }

        [JsonProperty(PropertyName = "submittedUserCount", NullValueHandling = NullValueHandling.Ignore)]
        public int SubmittedUserCount { get; set; }
    }
}
