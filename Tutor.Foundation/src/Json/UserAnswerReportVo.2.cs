namespace Tutor.Foundation.Json
{
    /// <summary>
    /// 单个用户的答案报告
    /// </summary>
    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
    public class UserAnswerReportVo
    {
		/// <summary>
		/// 题ID
		/// </summary>
		[Newtonsoft.Json.JsonProperty(PropertyName="questionId",NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
		public int QuestionId { get; set; }

		/// <summary>
		/// 对错
		/// </summary>
		[Newtonsoft.Json.JsonProperty(PropertyName="correct",NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
		public bool Correct { get; set; }

		/// <summary>
		/// 状态
		/// </summary>
		[Newtonsoft.Json.JsonProperty(PropertyName="status",NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
		public int Status { get; set; }

		/// <summary>
		/// 该用户的答案
		/// </summary>
		[Newtonsoft.Json.JsonProperty(PropertyName="userAnswer",NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
		public UserAnswerVo UserAnswer { get; set; }

		/// <summary>
		/// 答题卡的标准答案
		/// <para>对填空或选择是题目的标准答案，对问答题是参考答案；其目的在于辅助教师评判。</para>
		/// </summary>
		[Newtonsoft.Json.JsonProperty(PropertyName="correctAnswer",NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
		public AnswerVo CorrectAnswer { get; set; }
    }
}
