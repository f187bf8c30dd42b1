/*
 * Maps a team's leaderboard for one question in a lesson. It carries how many answered and how
 * many were correct, the episode's average correct rate, the question id and its ordinal in the
 * class, and a ranking id. The team's own entry and the listed entries are both
 * TeamCorrectRateRankItemVo, so each exposes Ratio from its CorrectRate and Score from its
 * DeltaScore. RankItems is an array and MyTeamRankItem an object; either is null when its key is
 * omitted.
 */
namespace Tutor.Foundation.Json
{
    /// <summary>
    /// 班级的答题排行榜
    /// </summary>
    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
    public class TeamCorrectRateRankVo
    {
		/// <summary>
		/// 班级内同学当前题的人数
		/// </summary>
		[Newtonsoft.Json.JsonProperty(PropertyName="answeredUserCount",NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
		public int AnsweredUserCount { get; set; }

		/// <summary>
		/// 本课平均正确率
		/// </summary>
		[Newtonsoft.Json.JsonProperty(PropertyName="avgCorrectRateInEpisode",NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
		public double AvgCorrectRateInEpisode { get; set; }

		/// <summary>
		/// 当题正确的同学的人数
		/// </summary>
		[Newtonsoft.Json.JsonProperty(PropertyName="correctUserCount",NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
		public int CorrectUserCount { get; set; }

		/// <summary>
		/// 我的班级在本榜单中的排行信息排行
		/// </summary>
		[Newtonsoft.Json.JsonProperty(PropertyName="myTeamRankItem",NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
		public TeamCorrectRateRankItemVo MyTeamRankItem { get; set; }

		/// <summary>
		/// 该列表请求本课排行榜（第一页）
		/// </summary>
		[Newtonsoft.Json.JsonProperty(PropertyName="rankItems",NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
		public TeamCorrectRateRankItemVo[] RankItems { get; set; }

		/// <summary>
		/// 本榜单的ID。必须参在请求该单题排行时予以提交，否则服务端不响应。
		/// </summary>
		[Newtonsoft.Json.JsonProperty(PropertyName="scoreRankId",NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
		public int ScoreRankId { get; set; }

		/// <summary>
		/// 该题在本堂课中的排序
		/// </summary>
		[Newtonsoft.Json.JsonProperty(PropertyName="singleQuestionOrdinalInClass",NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
		public int SingleQuestionOrdinalInClass { get; set; }

		/// <summary>
		/// An int, so a missing questionId and a real id of 0 both read as 0.
		/// </summary>
		[Newtonsoft.Json.JsonProperty(PropertyName="questionId",NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
		public int QuestionId { get; set; }
    }
}
