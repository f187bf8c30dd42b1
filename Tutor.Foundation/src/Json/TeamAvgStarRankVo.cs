/*
 * Maps a team average-star leaderboard for one card: the leading entries, the caller's own entry,
 * a leaderboard id and how many users submitted.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
	/// <summary>
	/// 班级的亮星平均数
	/// </summary>
	[JsonObject( MemberSerialization.OptIn )]
	public class TeamAvgStarRankVo
	{
		/// <summary>
		/// An int, while SpeakingScoreVo holds its card id as long; a missing cardId leaves 0.
		/// </summary>
		[JsonProperty(PropertyName = "cardId",NullValueHandling  = NullValueHandling.Ignore)]
		public int CardId { get; set; }

		/// <summary>
		/// 亮星平均数排名靠前的班级的信息
		/// </summary>
		[JsonProperty(PropertyName = "leadingItems",NullValueHandling  = NullValueHandling.Ignore )]
		public List<TeamAvgStarRankItemVo> LeadingItems { get; set; }

		/// <summary>
		/// Same type as the LeadingItems entries but a separate object; null when myItem is
		/// omitted.
		/// </summary>
		[JsonProperty(PropertyName = "myItem",NullValueHandling  = NullValueHandling.Ignore)]
		public TeamAvgStarRankItemVo MyItem { get; set; }

		/// <summary>
		/// 得分榜分ID，同分不可请求同分榜分
		/// </summary>
		[JsonProperty(PropertyName = "scoreRankId",NullValueHandling  = NullValueHandling.Ignore)]
		public int ScoreRankId { get; set; }

		/// <summary>
		/// 班内评过口语卡的人数
		/// </summary>
		[JsonProperty(PropertyName = "submittedUserCount",NullValueHandling  = NullValueHandling.Ignore)]
		public int SubmittedUserCount { get; set; }
	}
}
