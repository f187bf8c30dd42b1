/*
 * One row of a correct-rate ranking: the rate, the rank ordinal, and the student's id and nickname
 * together with a team id and team name. Each setter raises PropertyChanged only on a changed
 * value.
 */
using Newtonsoft.Json;
using GalaSoft.MvvmLight;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class CorrectRateRankListItemVo: ObservableObject
    {
        private double _correctRate;
        
        /// <summary>
        /// Stored exactly as sent. Nothing here fixes its scale or range, and a missing value reads
        /// as 0.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "correctRate")]
        public double CorrectRate
        {
            get { return _correctRate; }
            set { Set(ref _correctRate , value , "CorrectRate" ); }
        }
        private string _nickname;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "nickname")]
        public string Nickname
        {
            get { return _nickname; }
            set { Set(ref _nickname , value , "Nickname" ); }
        }
        private int _ordinal;
        
        /// <summary>
        /// Ordinal comes from the server and is not recomputed from the row's position in a list.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "ordinal")]
        public int Ordinal
        {
            get { return _ordinal; }
            set { Set(ref _ordinal , value , "Ordinal" ); }
        }
        private int _studentId;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "studentId")]
        public int StudentId
        {
            get { return _studentId; }
            set { Set(ref _studentId , value , "StudentId" ); }
        }
        private int _teamdId;
        
        /// <summary>
        /// Bound to the key exactly as spelled, "teamdId", so a payload keyed "teamId" leaves this
        /// at 0.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "teamdId")]
        public int TeamdId
        {
            get { return _teamdId; }
            set { Set(ref _teamdId , value , "TeamdId" ); }
        }
        private string _teamName;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "teamName")]
        public string TeamName
        {
            get { return _teamName; }
            set { Set(ref _teamName , value , "TeamName" ); }
        }
    }
}
