/*
 * Summarises one team's results in a live quiz: average correct rate, quiz and team ids, team
 * name, how many members submitted, and statistics for each question as
 * LiveQuizQuestionSimpleStateVo entries.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class TeamSummaryReportVo : ObservableObject
    {
        /// <summary>
        /// A double stored as sent. Unlike TeamAvgCorrectRateItemVo.Ratio, nothing here converts it
        /// to a percentage.
        /// </summary>
        private double _avgCorrectRate;
        private long _liveQuizId;
        private int _teamId;
        private string _teamName;
        /// <summary>
        /// One entry per question for this team, each with its own correct answer and correct
        /// ratio. It is null if absent, and editing its elements raises no notice.
        /// </summary>
        private LiveQuizQuestionSimpleStateVo[] _teamQuizQuestionStats;
        /// <summary>
        /// Stays 0 when missing, so a team with no submissions looks the same as a team whose count
        /// was not sent.
        /// </summary>
        private int _submittedUserCount;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "avgCorrectRate")]
        public double AvgCorrectRate
        {
            get { return _avgCorrectRate; }
            set { Set(ref _avgCorrectRate, value, "AvgCorrectRate"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "liveQuizId")]
        public long LiveQuizId
        {
            get { return _liveQuizId; }
            set { Set(ref _liveQuizId, value, "LiveQuizId"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "teamId")]
        public int TeamId
        {
            get { return _teamId; }
            set { Set(ref _teamId, value, "TeamId"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "teamName")]
        public string TeamName
        {
            get { return _teamName; }
            set { Set(ref _teamName, value, "TeamName"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "teamQuizQuestionStats")]
        public LiveQuizQuestionSimpleStateVo[] TeamQuizQuestionStats
        {
            get { return _teamQuizQuestionStats; }
            set { Set(ref _teamQuizQuestionStats, value, "TeamQuizQuestionStats"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "submittedUserCount")]
        public int SubmittedUserCount
        {
            get { return _submittedUserCount; }
            set { Set(ref _submittedUserCount, value, "SubmittedUserCount"); }
        }
    }
}
