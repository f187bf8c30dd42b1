/*
 * Records where one answer stands by submission for a question: whether it was correct, its submit
 * time, its rank and its elapsed time. All values are set from JSON and announced through
 * PropertyChanged when they change.
 */
using Newtonsoft.Json;
using GalaSoft.MvvmLight;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class SingleQuestionSubmittedTimeRank: ObservableObject
    {
        /// <summary>
        /// A missing or null "correct" leaves false, so an absent flag reads the same as an
        /// incorrect answer.
        /// </summary>
        private bool _correct;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "correct")]
        public bool Correct
        {
            get { return _correct; }
            set { Set(ref _correct , value , "Correct" ); }
        }
        private long _submittedTime;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "submittedTime")]
        public long SubmittedTime
        {
            get { return _submittedTime; }
            set { Set(ref _submittedTime , value , "SubmittedTime" ); }
        }
        private int _rank;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "rank")]
        public int Rank
        {
            get { return _rank; }
            set { Set(ref _rank , value , "Rank" ); }
        }
        /// <summary>
        /// Held as an int, so a JSON number beyond the int range fails deserialization.
        /// </summary>
        private int _elapsedTime;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "elapsedTime")]
        public int ElapsedTime
        {
            get { return _elapsedTime; }
            set { Set(ref _elapsedTime , value , "ElapsedTime" ); }
        }
    }
}
