/*
 * Holds one user's report on a single question as read by Newtonsoft.Json. It covers the answer
 * total and per-key counts, the top correct answerers, the user's answer report, an answer rank
 * and a submit-time rank, correct and tested question counts, a correct-rate ranking and a reward
 * score. Every setter goes through ObservableObject.Set, which raises PropertyChanged only when
 * the new value differs from the stored one. Nested objects raise their own notifications.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using GalaSoft.MvvmLight;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// OptIn means only members marked with JsonProperty are read or written, so a property added
    /// without the attribute is silently skipped.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class UserSingleQuestionReportVo: ObservableObject
    {
        private int _questionId;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "questionId")]
        public int QuestionId
        {
            get { return _questionId; }
            set { Set(ref _questionId , value , "QuestionId" ); }
        }
        private int _answerCount;
        
        /// <summary>
        /// With NullValueHandling.Ignore, a JSON null is treated like a missing key and the field
        /// is left untouched. So {"answerCount": null} leaves 0 instead of failing to convert null
        /// to int.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "answerCount")]
        public int AnswerCount
        {
            get { return _answerCount; }
            // The literal name passed to Set must match the property name, or views bound to the
            // property are not told of changes.
            set { Set(ref _answerCount , value , "AnswerCount" ); }
        }
        private Dictionary<int, int> _answerStats;
        
        /// <summary>
        /// JSON object keys arrive as strings and are converted to int, so {"1": 5, "2": 3} gives
        /// keys 1 and 2 with counts 5 and 3. A non-numeric key makes deserialization fail, and
        /// nothing checks that the counts add up to AnswerCount.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "answerStats")]
        public Dictionary<int, int> AnswerStats
        {
            get { return _answerStats; }
            set { Set(ref _answerStats , value , "AnswerStats" ); }
        }
        private IEnumerable<AnswerRankVo> _topNCorrect;
        
        /// <summary>
        /// Declared as IEnumerable, which Newtonsoft.Json fills with a List. Set compares
        /// references here, so changing items in place raises nothing.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "topNCorrect")]
        public IEnumerable<AnswerRankVo> TopNCorrect
        {
            get { return _topNCorrect; }
            set { Set(ref _topNCorrect , value , "TopNCorrect" ); }
        }
        private UserAnswerReportVo _userAnswerReport;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "userAnswerReport")]
        public UserAnswerReportVo UserAnswerReport
        {
            get { return _userAnswerReport; }
            set { Set(ref _userAnswerReport , value , "UserAnswerReport" ); }
        }
        private AnswerRankVo _answerRank;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "answerRank")]
        public AnswerRankVo AnswerRank
        {
            get { return _answerRank; }
            set { Set(ref _answerRank , value , "AnswerRank" ); }
        }
        private SingleQuestionSubmittedTimeRank _submittedTimeRank;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "submittedTimeRank")]
        public SingleQuestionSubmittedTimeRank SubmittedTimeRank
        {
            get { return _submittedTimeRank; }
            set { Set(ref _submittedTimeRank , value , "SubmittedTimeRank" ); }
        }
        private int _correctQuestionCount;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "correctQuestionCount")]
        public int CorrectQuestionCount
        {
            get { return _correctQuestionCount; }
            set { Set(ref _correctQuestionCount , value , "CorrectQuestionCount" ); }
        }
        private int _testedQuestionCount;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "testedQuestionCount")]
        public int TestedQuestionCount
        {
            get { return _testedQuestionCount; }
            set { Set(ref _testedQuestionCount , value , "TestedQuestionCount" ); }
        }
        private CorrectRateRankListVo _correctRateRankList;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "correctRateRankList")]
        public CorrectRateRankListVo CorrectRateRankList
        {
            get { return _correctRateRankList; }
            set { Set(ref _correctRateRankList , value , "CorrectRateRankList" ); }
        }
        private int _rewardScore;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "rewardScore")]
        public int RewardScore
        {
            get { return _rewardScore; }
            set { Set(ref _rewardScore , value , "RewardScore" ); }
        }
    }
}
