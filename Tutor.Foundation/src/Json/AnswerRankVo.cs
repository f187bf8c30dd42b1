/*
 * One entry in an answer ranking, giving an id, a display name, a rank and an elapsed time.
 */
using Newtonsoft.Json;
using GalaSoft.MvvmLight;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// Used both as the element type of top-correct lists and as a single user's AnswerRank. Each
    /// use is a separately deserialized instance.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class AnswerRankVo: ObservableObject
    {
        private int _id;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id
        {
            get { return _id; }
            set { Set(ref _id , value , "Id" ); }
        }
        private string _name;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "name")]
        public string Name
        {
            get { return _name; }
            set { Set(ref _name , value , "Name" ); }
        }
        private int _rank;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "rank")]
        public int Rank
        {
            get { return _rank; }
            set { Set(ref _rank , value , "Rank" ); }
        }
        /// <summary>
        /// Held as a long here, while SingleQuestionSubmittedTimeRank uses an int, so values beyond
        /// the int range still deserialize.
        /// </summary>
        private long _elapsedTime;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "elapsedTime")]
        public long ElapsedTime
        {
            get { return _elapsedTime; }
            set { Set(ref _elapsedTime , value , "ElapsedTime" ); }
        }
    }
}
