/*
 * Holds one student's result for a lesson quiz: the quiz and lesson ids and names, rank, score and
 * beat rate. Json.NET fills each field through its public property, and every setter goes through
 * Set, which raises PropertyChanged only when the new value differs from the stored one.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// OptIn means only members marked with JsonProperty are read or written, so a property added
    /// without the attribute stays out of the JSON.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class LessonJamReportVo : ObservableObject
    {
        private int _jamId;
        private string _jamName;
        private int _lessonId;
        private string _lessonName;
        private int _rank;
        private float _score;
        private float _beatRate;

        /// <summary>
        /// With NullValueHandling.Ignore a JSON null is skipped, so an int keeps its default of 0
        /// instead of failing to convert; null values are also left out when writing.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "jamId")]
        public int JamId
        {
            get { return _jamId; }
            set { Set(ref _jamId, value, "JamId"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "jamName")]
        public string JamName
        {
            get { return _jamName; }
            set { Set(ref _jamName, value, "JamName"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "lessonId")]
        public int LessonId
        {
            get { return _lessonId; }
            set { Set(ref _lessonId, value, "LessonId"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "lessonName")]
        public string LessonName
        {
            get { return _lessonName; }
            set { Set(ref _lessonName, value, "LessonName"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "rank")]
        public int Rank
        {
            get { return _rank; }
            set { Set(ref _rank, value, "Rank"); }
        }
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "score")]
        public float Score
        {
            get { return _score; }
            set { Set(ref _score, value, "Score"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "beatRate")]
        public float BeatRate
        {
            get { return _beatRate; }
            set { Set(ref _beatRate, value, "BeatRate"); }
        }
    }
}
