/*
 * Holds one entry of the submission-time ranking: the student id, an ordinal, a nickname and the
 * elapsed time. Each is a plain value that raises a change notice only when it changes.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class SubmittedTimeRankVo : ObservableObject
    {
        private int _studentId;
        /// <summary>
        /// Stored as sent. Nothing here turns it into a display position.
        /// </summary>
        private int _ordinal;
        private string _nickname;
        /// <summary>
        /// Kept as the whole number sent in the JSON. No unit or conversion is applied here.
        /// </summary>
        private int _elapsedTime;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "studentId")]
        public int StudentId
        {
            get { return _studentId; }
            set { Set(ref _studentId, value, "StudentId"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "ordinal")]
        public int Ordinal
        {
            get { return _ordinal; }
            set { Set(ref _ordinal, value, "Ordinal"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "nickname")]
        public string Nickname
        {
            get { return _nickname; }
            set { Set(ref _nickname, value, "Nickname"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "elapsedTime")]
        public int ElapsedTime
        {
            get { return _elapsedTime; }
            set { Set(ref _elapsedTime, value, "ElapsedTime"); }
        }
    }
}
