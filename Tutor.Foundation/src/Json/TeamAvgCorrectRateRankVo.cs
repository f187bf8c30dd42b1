/*
 * Carries a team ranking by average correct rate for one live quiz: how many users answered, the
 * average for the whole episode, the leading team items, the caller's own item and a score rank
 * id. LeadingItems and MyItem share the TeamAvgCorrectRateItemVo type, so the caller's own row has
 * the same fields as each leader's row.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class TeamAvgCorrectRateRankVo : ObservableObject
    {
        private int _answeredUserCount;
        private double _avgCorrectRateInEpisode;
        /// <summary>
        /// Filled from a JSON array and null if the field is missing. Editing its elements raises
        /// no notice.
        /// </summary>
        private TeamAvgCorrectRateItemVo[] _leadingItems;
        /// <summary>
        /// liveQuizId is a long here, while LiveQuizMentorReportVo keeps its quiz id as an int.
        /// </summary>
        private long _liveQuizId;
        /// <summary>
        /// Read from its own JSON field, independent of LeadingItems. Nothing here matches it
        /// against that list.
        /// </summary>
        private TeamAvgCorrectRateItemVo _myItem;
        private int _scoreRankId;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "answeredUserCount")]
        public int AnsweredUserCount
        {
            get { return _answeredUserCount; }
            set { Set(ref _answeredUserCount, value, "AnsweredUserCount"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "avgCorrectRateInEpisode")]
        public double AvgCorrectRateInEpisode
        {
            get { return _avgCorrectRateInEpisode; }
            set { Set(ref _avgCorrectRateInEpisode, value, "AvgCorrectRateInEpisode"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "leadingItems")]
        public TeamAvgCorrectRateItemVo[] LeadingItems
        {
            get { return _leadingItems; }
            set { Set(ref _leadingItems, value, "LeadingItems"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "liveQuizId")]
        public long LiveQuizId
        {
            get { return _liveQuizId; }
            set { Set(ref _liveQuizId, value, "LiveQuizId"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "myItem")]
        public TeamAvgCorrectRateItemVo MyItem
        {
            get { return _myItem; }
            set { Set(ref _myItem, value, "MyItem"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "scoreRankId")]
        public int ScoreRankId
        {
            get { return _scoreRankId; }
            set { Set(ref _scoreRankId, value, "ScoreRankId"); }
        }
    }
}
