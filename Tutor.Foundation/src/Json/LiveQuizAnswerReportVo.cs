/*
 * Pairs a student's answer to one live-quiz question with the correct answer and an AnswerStatus,
 * so both can be shown together.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class LiveQuizAnswerReportVo : ObservableObject
    {
        private int _questionId;
        private AnswerStatus _status;
        /// <summary>
        /// Both answers are declared as the AnswerVo base, so an instance may be a ChoiceAnswerVo,
        /// ImageAnswerVo, RichTextAnswerVo or BlankFillingAnswerVo. Callers must test the concrete
        /// type before reading its content.
        /// </summary>
        private AnswerVo _studentAnswer;
        private AnswerVo _correctAnswer;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "questionId")]
        public int QuestionId
        {
            get { return _questionId; }
            set { Set(ref _questionId, value, "QuestionId"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "status")]
        public AnswerStatus Status
        {
            get { return _status; }
            set { Set(ref _status, value, "Status"); }
        }

        /// <summary>
        /// Ignore leaves this field null when no answer was sent.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "studentAnswer")]
        public AnswerVo StudentAnswer
        {
            get { return _studentAnswer; }
            set { Set(ref _studentAnswer, value, "StudentAnswer"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "correctAnswer")]
        public AnswerVo CorrectAnswer
        {
            get { return _correctAnswer; }
            set { Set(ref _correctAnswer, value, "CorrectAnswer"); }
        }
    }
}
