/*
 * One team's row in the correct-rate ranking. It adds a delta score, an average correct rate and
 * an item score to TeamRatioRankBase, and supplies that base's Score and Ratio from its own JSON
 * values.
 */
using Newtonsoft.Json;
using Tutor.Foundation.Util.Extension;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class TeamAvgCorrectRateItemVo : TeamRatioRankBase
    {
        private int _deltaScore;
        private double _avgCorrectRate;
        private double _itemScore;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "deltaScore")]
        public int DeltaScore
        {
            get { return _deltaScore; }
            set { Set(ref _deltaScore, value, "DeltaScore"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "avgCorrectRate")]
        public double AvgCorrectRate
        {
            get { return _avgCorrectRate; }
            set { Set(ref _avgCorrectRate, value, "AvgCorrectRate"); }
        }

        /// <summary>
        /// The JSON score field lands in ItemScore, because Score in this class is the override
        /// that returns DeltaScore.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "score")]
        public double ItemScore
        {
            get { return _itemScore; }
            set { Set(ref _itemScore, value, "ItemScore"); }
        }

        public override int Score
        {
            get { return DeltaScore; }
        }

        public override int Ratio
        {
            // Converts the double AvgCorrectRate through the ToPercentage extension into the int
            // that the base expects.
            get { return AvgCorrectRate.ToPercentage(); }
        }
    }
}
