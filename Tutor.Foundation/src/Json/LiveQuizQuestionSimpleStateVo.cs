/*
 * Gives statistics for one question within a team: the question id and type, the correct answer
 * and the share of correct responses.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class LiveQuizQuestionSimpleStateVo : ObservableObject
    {
        /// <summary>
        /// Typed as the AnswerVo base, so check the concrete answer class before reading its
        /// content. QuestionType is stored beside it.
        /// </summary>
        private AnswerVo _correctAnswer;
        /// <summary>
        /// A double stored as sent, with no scaling. TeamAvgCorrectRateItemVo shows the
        /// ToPercentage route used for rates elsewhere.
        /// </summary>
        private double _correctRatio;
        private int _questionId;
        private QuestionType _questionType;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "correctAnswer")]
        public AnswerVo CorrectAnswer
        {
            get { return _correctAnswer; }
            set { Set(ref _correctAnswer, value, "CorrectAnswer"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "correctRatio")]
        public double CorrectRatio
        {
            get { return _correctRatio; }
            set { Set(ref _correctRatio, value, "CorrectRatio"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "questionId")]
        public int QuestionId
        {
            get { return _questionId; }
            set { Set(ref _questionId, value, "QuestionId"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "questionType")]
        public QuestionType QuestionType
        {
            get { return _questionType; }
            set { Set(ref _questionType, value, "QuestionType"); }
        }
    }
}
