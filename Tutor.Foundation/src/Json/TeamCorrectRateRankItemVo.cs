/*
 * A team ranking row whose Ratio and Score overrides are read-only. Ratio is CorrectRate passed
 * through ToPercentage, and Score returns DeltaScore unchanged.
 */
using Newtonsoft.Json;
using Tutor.Foundation.Util.Extension;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class TeamCorrectRateRankItemVo : TeamRatioRankBase
    {
        private double _correctRate;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "correctRate")]
        public double CorrectRate
        {
            get { return _correctRate; }
            set { Set(ref _correctRate, value, "CorrectRate"); }
        }
        private int _deltaScore;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "deltaScore")]
        public int DeltaScore
        {
            get { return _deltaScore; }
            set { Set(ref _deltaScore , value , "DeltaScore" ); }
        }

        /// <summary>
        /// Ratio and Score have no JsonProperty, so OptIn keeps them out of serialization. The
        /// setters here raise notifications only under the names CorrectRate and DeltaScore.
        /// </summary>
        public override int Ratio
        {
            get { return CorrectRate.ToPercentage(); }
        }

        public override int Score
        {
            get { return DeltaScore;}
        }
    }
}
