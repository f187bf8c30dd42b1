using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// 辅导员端的单题限时答报告
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class MentorSingleQuestionQuizReportVo
    {
		/// <summary>
		/// 当题的ID
		/// </summary>
		[JsonProperty(PropertyName="questionId",NullValueHandling=NullValueHandling.Ignore)]
		public int QuestionId { get; set; }

		/// <summary>
		/// 题型
		/// </summary>
		[JsonProperty(PropertyName="questionType",NullValueHandling=NullValueHandling.Ignore)]
		public QuestionType QuestionType { get; set; }

		/// <summary>
		/// 当题限时答的开始时间
		/// </summary>
		[JsonProperty(PropertyName="startTime",NullValueHandling=NullValueHandling.Ignore)]
		public long StartTime { get; set; }

		/// <summary>
		/// 班级的答题信息
		/// </summary>
		[JsonProperty(PropertyName="teamReports",NullValueHandling=NullValueHandling.Ignore)]
		public TeamSingleQuestionQuizReportVo[] TeamReports { get; set; }
    }
}
