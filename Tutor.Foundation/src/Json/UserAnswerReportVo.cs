/*
 * Carries one user's answer to a question next to the correct answer, with a correctness flag and
 * a numeric status code. Each setter raises PropertyChanged only on a real change.
 */
using Newtonsoft.Json;
using GalaSoft.MvvmLight;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class UserAnswerReportVo: ObservableObject
    {
        private int _questionId;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "questionId")]
        public int QuestionId
        {
            get { return _questionId; }
            set { Set(ref _questionId , value , "QuestionId" ); }
        }
        private bool _correct;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "correct")]
        public bool Correct
        {
            get { return _correct; }
            set { Set(ref _correct , value , "Correct" ); }
        }
        /// <summary>
        /// Status is kept as a raw int and its codes are not mapped here. A missing value reads as
        /// 0.
        /// </summary>
        private int _status;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "status")]
        public int Status
        {
            get { return _status; }
            set { Set(ref _status , value , "Status" ); }
        }
        /// <summary>
        /// UserAnswer and CorrectAnswer stay null when their keys are absent, so readers must check
        /// them before reaching into them.
        /// </summary>
        private UserAnswerVo _userAnswer;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "userAnswer")]
        public UserAnswerVo UserAnswer
        {
            get { return _userAnswer; }
            set { Set(ref _userAnswer , value , "UserAnswer" ); }
        }
        private AnswerVo _correctAnswer;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "correctAnswer")]
        public AnswerVo CorrectAnswer
        {
            get { return _correctAnswer; }
            set { Set(ref _correctAnswer , value , "CorrectAnswer" ); }
        }
    }
}
