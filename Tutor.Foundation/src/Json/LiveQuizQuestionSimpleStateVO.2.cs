/*
 * Holds one question's state inside a team summary: its id and type, the correct ratio and the
 * correct answer.
 */
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class LiveQuizQuestionSimpleStateVo
    {
        /// <summary>
        /// Typed as the base AnswerVo, like the answers in LiveQuizAnswerReportVo.
        /// </summary>
        [JsonProperty(PropertyName = "correctAnswer", NullValueHandling = NullValueHandling.Ignore)]
        public AnswerVo CorrectAnswer { get; set; }

        [JsonProperty(PropertyName = "correctRatio", NullValueHandling = NullValueHandling.Ignore)]
        public double CorrectRatio { get; set; }

        [JsonProperty(PropertyName = "questionId", NullValueHandling = NullValueHandling.Ignore)]
        public int QuestionId { get; set; }

        [JsonProperty(PropertyName = "questionType", NullValueHandling = NullValueHandling.Ignore)]
        public QuestionType QuestionType { get; set; }
    }
}
