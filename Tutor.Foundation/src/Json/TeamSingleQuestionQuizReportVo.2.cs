using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
	/// <summary>
	/// 班级的单题限时答报告
	/// </summary>
	[JsonObject( MemberSerialization.OptIn )]
	public class TeamSingleQuestionQuizReportVo
	{
		/// <summary>
		/// 已答题的同学的数量
		/// </summary>
		[JsonProperty(PropertyName="answerCount",NullValueHandling=NullValueHandling.Ignore)]
		public int AnswerCount { get; set; }

		/// <summary>
		/// 对当题每个选项的选择次数
		/// </summary>
		[JsonProperty(PropertyName="answerStats",NullValueHandling=NullValueHandling.Ignore)]
		public Dictionary<int, int> AnswerStats { get; set; }

		/// <summary>
		/// 班级的ID
		/// </summary>
		[JsonProperty(PropertyName="teamId",NullValueHandling=NullValueHandling.Ignore)]
		public int TeamId { get; set; }

		/// <summary>
		/// 班级的名字
		/// </summary>
		[JsonProperty(PropertyName="teamName",NullValueHandling=NullValueHandling.Ignore)]
		public string TeamName { get; set; }
	}
}
