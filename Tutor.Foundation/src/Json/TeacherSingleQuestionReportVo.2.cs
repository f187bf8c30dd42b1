using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// 单道题的答题统计报告（教师端）
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class TeacherSingleQuestionReportVo
    {
		/// <summary>
		/// 答题数量
		/// </summary>
		[JsonProperty(PropertyName="answerCount",NullValueHandling=NullValueHandling.Ignore)]
		public int AnswerCount { get; set; }

		/// <summary>
		/// 每个选项被勾选或选择的次数
		/// </summary>
		[JsonProperty(PropertyName="answerStats",NullValueHandling=NullValueHandling.Ignore)]
		public Dictionary<int, int> AnswerStats { get; set; }

		/// <summary>
		/// 标准答案
		/// </summary>
		[JsonProperty(PropertyName="correctAnswer",NullValueHandling=NullValueHandling.Ignore)]
		public AnswerVo CorrectAnswer { get; set; }

		/// <summary>
		/// 正确率排行榜
		/// </summary>
		[JsonProperty(PropertyName="correctRateRankList",NullValueHandling=NullValueHandling.Ignore)]
		public CorrectRateRankListVo CorrectRateRankList { get; set; }

		/// <summary>
		/// 题ID
		/// </summary>
		[JsonProperty(PropertyName="questionId",NullValueHandling=NullValueHandling.Ignore)]
		public int QuestionId { get; set; }

		/// <summary>
		/// 题型
		/// </summary>
		[JsonProperty(PropertyName="questionType",NullValueHandling=NullValueHandling.Ignore)]
		public string QuestionType { get; set; }

		/// <summary>
		/// 开始限时答的时间
		/// </summary>
		[JsonProperty(PropertyName="startTime",NullValueHandling=NullValueHandling.Ignore)]
		public long StartTime { get; set; }

		/// <summary>
		/// 答对且用时最短的前N人
		/// </summary>
		[JsonProperty(PropertyName="topNCorrect",NullValueHandling=NullValueHandling.Ignore)]
		public AnswerRankVo[] TopNCorrect { get; set; }
    }
}
