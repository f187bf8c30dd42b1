/*
 * Holds a live quiz's team ranking by average correct rate. It carries the leading teams, the team
 * item of the current user, how many users answered and the average rate for the episode.
 */
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class TeamAvgCorrectRateRankVo
    {
        [JsonProperty(PropertyName = "answeredUserCount", NullValueHandling = NullValueHandling.Ignore)]
        public int AnsweredUserCount { get; set; }

        /// <summary>
        /// Kept as a raw double. Unlike the items, whose rate goes through ToPercentage, this value
        /// is not converted here.
        /// </summary>
        [JsonProperty(PropertyName = "avgCorrectRateInEpisode", NullValueHandling = NullValueHandling.Ignore)]
        public double AvgCorrectRateInEpisode { get; set; }

        [JsonProperty(PropertyName = "leadingItems", NullValueHandling = NullValueHandling.Ignore)]
        public TeamAvgCorrectRateItemVo[] LeadingItems { get; set; }

        [JsonProperty(PropertyName = "liveQuizId", NullValueHandling = NullValueHandling.Ignore)]
        public long LiveQuizId { get; set; }

        /// <summary>
        /// MyItem is a separate field from LeadingItems. Either one is null when the JSON omits it.
        /// </summary>
        [JsonProperty(PropertyName = "myItem", NullValueHandling = NullValueHandling.Ignore)]
        public TeamAvgCorrectRateItemVo MyItem { get; set; }

        /// <summary>
        /// 积分规则，如果为0表示没有积分
        /// </summary>
        [JsonProperty(PropertyName = "scoreRankId", NullValueHandling = NullValueHandling.Ignore)]
        public int ScoreRankId { get; set; }
    }
}
