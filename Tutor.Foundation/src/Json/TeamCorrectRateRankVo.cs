/*
 * Summarizes team results for one question. It gives how many users answered and how many were
 * correct, an average correct rate for the episode, the ranked team rows and the current team's
 * own row. It also gives ids for the score rank and the question, plus the question's ordinal in
 * the class. The rows are TeamCorrectRateRankItemVo, whose Ratio and Score are derived from each
 * row's correct rate and delta score.
 */
using Newtonsoft.Json;
using GalaSoft.MvvmLight;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class TeamCorrectRateRankVo: ObservableObject
    {
        /// <summary>
        /// Nothing keeps CorrectUserCount at or below AnsweredUserCount. A rate taken from these
        /// two needs a guard for an AnsweredUserCount of 0.
        /// </summary>
        private int _answeredUserCount;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "answeredUserCount")]
        public int AnsweredUserCount
        {
            get { return _answeredUserCount; }
            set { Set(ref _answeredUserCount , value , "AnsweredUserCount" ); }
        }
        /// <summary>
        /// Read as sent with no scaling, and 0 when missing or null.
        /// </summary>
        private double _avgCorrectRateInEpisode;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "avgCorrectRateInEpisode")]
        public double AvgCorrectRateInEpisode
        {
            get { return _avgCorrectRateInEpisode; }
            set { Set(ref _avgCorrectRateInEpisode , value , "AvgCorrectRateInEpisode" ); }
        }
        private int _correctUserCount;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "correctUserCount")]
        public int CorrectUserCount
        {
            get { return _correctUserCount; }
            set { Set(ref _correctUserCount , value , "CorrectUserCount" ); }
        }
        /// <summary>
        /// MyTeamRankItem is its own instance, not a reference into RankItems, so updating one copy
        /// leaves the other as it was.
        /// </summary>
        private TeamCorrectRateRankItemVo _myTeamRankItem;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "myTeamRankItem")]
        public TeamCorrectRateRankItemVo MyTeamRankItem
        {
            get { return _myTeamRankItem; }
            set { Set(ref _myTeamRankItem , value , "MyTeamRankItem" ); }
        }
        /// <summary>
        /// An array, so Set only notices when a new array is assigned. Replacing an element in
        /// place raises nothing.
        /// </summary>
        private TeamCorrectRateRankItemVo[] _rankItems;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "rankItems")]
        public TeamCorrectRateRankItemVo[] RankItems
        {
            get { return _rankItems; }
            set { Set(ref _rankItems , value , "RankItems" ); }
        }
        private int _scoreRankId;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "scoreRankId")]
        public int ScoreRankId
        {
            get { return _scoreRankId; }
            set { Set(ref _scoreRankId , value , "ScoreRankId" ); }
        }
        private int _singleQuestionOrdinalInClass;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "singleQuestionOrdinalInClass")]
        public int SingleQuestionOrdinalInClass
        {
            get { return _singleQuestionOrdinalInClass; }
            set { Set(ref _singleQuestionOrdinalInClass , value , "SingleQuestionOrdinalInClass" ); }
        }
        private int _questionId;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "questionId")]
        public int QuestionId
        {
            get { return _questionId; }
            set { Set(ref _questionId , value , "QuestionId" ); }
        }
    }
}
