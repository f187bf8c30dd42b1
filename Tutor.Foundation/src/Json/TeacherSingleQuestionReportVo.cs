/*
 * The teacher-side report for one question. It holds the answer total and per-key answer counts,
 * the correct answer, a correct-rate ranking, the question's id, type and start time, and the top
 * correct answerers. Every property is a plain deserialized value that raises PropertyChanged on
 * change, and none is computed from another.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using GalaSoft.MvvmLight;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class TeacherSingleQuestionReportVo : ObservableObject
    {
        private int _answerCount;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "answerCount")]
        public int AnswerCount
        {
            get { return _answerCount; }
            set { Set(ref _answerCount , value , "AnswerCount" ); }
        }
        /// <summary>
        /// Keys are JSON object keys converted to int, so {"0": 4, "1": 7} gives key 0 with 4 and
        /// key 1 with 7. A non-numeric key makes deserialization fail, and AnswerCount is not
        /// checked against the sum.
        /// </summary>
        private Dictionary<int, int> _answerStats;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "answerStats")]
        public Dictionary<int, int> AnswerStats
        {
            get { return _answerStats; }
            set { Set(ref _answerStats , value , "AnswerStats" ); }
        }
        private AnswerVo _correctAnswer;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "correctAnswer")]
        public AnswerVo CorrectAnswer
        {
            get { return _correctAnswer; }
            set { Set(ref _correctAnswer , value , "CorrectAnswer" ); }
        }
        private CorrectRateRankListVo _correctRateRankList;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "correctRateRankList")]
        public CorrectRateRankListVo CorrectRateRankList
        {
            get { return _correctRateRankList; }
            set { Set(ref _correctRateRankList , value , "CorrectRateRankList" ); }
        }
        private int _questionId;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "questionId")]
        public int QuestionId
        {
            get { return _questionId; }
            set { Set(ref _questionId , value , "QuestionId" ); }
        }
        /// <summary>
        /// Kept as a free string, so any value the server sends is stored.
        /// MentorSingleQuestionQuizReportVo reads the same key into the QuestionType enum instead.
        /// </summary>
        private string _questionType;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "questionType")]
        public string QuestionType
        {
            get { return _questionType; }
            set { Set(ref _questionType , value , "QuestionType" ); }
        }
        /// <summary>
        /// StartTime is stored as sent; its unit and epoch are not interpreted here.
        /// </summary>
        private long _startTime;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "startTime")]
        public long StartTime
        {
            get { return _startTime; }
            set { Set(ref _startTime , value , "StartTime" ); }
        }
        /// <summary>
        /// An array here, while the user report uses IEnumerable. Set only sees a whole new array.
        /// </summary>
        private AnswerRankVo[] _topNCorrect;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "topNCorrect")]
        public AnswerRankVo[] TopNCorrect
        {
            get { return _topNCorrect; }
            set { Set(ref _topNCorrect , value , "TopNCorrect" ); }
        }
    }
}
