/*
 * One team's row in the average-correct-rate ranking. It maps its JSON fields onto the Score and
 * Ratio that TeamRatioRankBase exposes.
 */
using Newtonsoft.Json;
using Tutor.Foundation.Util.Extension;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class TeamAvgCorrectRateItemVo : TeamRatioRankBase
    {
        [JsonProperty(PropertyName = "deltaScore", NullValueHandling = NullValueHandling.Ignore)]
        public int DeltaScore { get; set; }

        [JsonProperty(PropertyName = "avgCorrectRate", NullValueHandling = NullValueHandling.Ignore)]
        public double AvgCorrectRate { get; set; }

        [JsonProperty(PropertyName = "score", NullValueHandling = NullValueHandling.Ignore)]
        public double ItemScore { get; set; }

        /// <summary>
        /// Score returns the change in score, DeltaScore, not the JSON "score" field, which is held
        /// in ItemScore.
        /// </summary>
        public override int Score => DeltaScore;

        /// <summary>
        /// Ratio is the double rate passed through the ToPercentage extension.
        /// </summary>
        public override int Ratio => AvgCorrectRate.ToPercentage();
    }
}
