/*
 * Reports one question of a live quiz: its status, the student's answer and the correct answer.
 */
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// Both answers are typed as the base AnswerVo. The subclasses in this namespace add the
    /// choice, blanks, image or rich-text fields. This class does not decide which subclass a read
    /// value becomes. Only members marked JsonProperty are mapped.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class LiveQuizAnswerReportVo
    {
        /// <summary>
        /// 题目Id
        /// </summary>
        [JsonProperty(PropertyName = "questionId", NullValueHandling = NullValueHandling.Ignore)]
        public int QuestionId { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        [JsonProperty(PropertyName = "status", NullValueHandling = NullValueHandling.Ignore)]
        public AnswerStatus Status { get; set; }

        /// <summary>
        /// 学生答案
        /// </summary>
        [JsonProperty(PropertyName = "studentAnswer", NullValueHandling = NullValueHandling.Ignore)]
        public AnswerVo StudentAnswer { get; set; }

        /// <summary>
        /// 正确答案
        /// </summary>
        [JsonProperty(PropertyName = "correctAnswer", NullValueHandling = NullValueHandling.Ignore)]
        public AnswerVo CorrectAnswer { get; set; }
    }
}
