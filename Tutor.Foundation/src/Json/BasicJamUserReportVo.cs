/*
 * Holds one score parsed from the server's JSON and notifies bound views when it is set to a
 * different value.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// 科目得分
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class BasicJamUserReportVo : ObservableObject
    {
        private double _score;

        /// <summary>
        /// 得分
        /// </summary>
        [JsonProperty(PropertyName = "score", NullValueHandling = NullValueHandling.Ignore)]
        public double Score
        {
            get { return _score; }
            // A JSON null for score is skipped, leaving 0 instead of failing to convert.
            set { Set(() => Score, ref _score, value); }
        }
    }
}
