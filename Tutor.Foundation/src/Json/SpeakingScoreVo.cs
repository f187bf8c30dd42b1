/*
 * Maps the score result for one speaking card in one episode for one user, with the reward, rank
 * level, star count and a display text. Score and RewardScore are doubles taken as sent.
 */
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
	/// <summary>
	/// 对口语卡的评分
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class SpeakingScoreVo
	{
		/// <summary>
		/// Card id is long here but int in SpeakingStatisticsVo.
		/// </summary>
		[JsonProperty(PropertyName = "speakingCardId", NullValueHandling = NullValueHandling.Ignore)]
		public long SpeakingCardId { get; set; }

		[JsonProperty(PropertyName = "episodeId", NullValueHandling = NullValueHandling.Ignore)]
		public int EpisodeId { get; set; }

		/// <summary>
		/// An int user id, while RewardVo holds userId as long.
		/// </summary>
		[JsonProperty(PropertyName = "userId", NullValueHandling = NullValueHandling.Ignore)]
		public int UserId { get; set; }

		/// <summary>
		/// 评分
		/// </summary>
		[JsonProperty(PropertyName = "score", NullValueHandling = NullValueHandling.Ignore)]
		public double Score { get; set; }

		/// <summary>
		/// 奖励的宝石数量
		/// </summary>
		[JsonProperty(PropertyName = "rewardScore", NullValueHandling = NullValueHandling.Ignore)]
		public double RewardScore { get; set; }

		/// <summary>
		/// 排名等级
		/// 对应客户端的SpeakingRank.cs
		/// </summary>
		[JsonProperty(PropertyName = "rankLevel", NullValueHandling = NullValueHandling.Ignore)]
		public SpeakingRankLevel RankLevel { get; set; }

		/// <summary>
		/// Null when showText is omitted; nothing here builds it from Score or RankLevel.
		/// </summary>
		[JsonProperty(PropertyName = "showText", NullValueHandling = NullValueHandling.Ignore)]
		public string ShowText { get; set; }

		/// <summary>
		/// 亮星数
		/// </summary>
		[JsonProperty(PropertyName = "starCount", NullValueHandling = NullValueHandling.Ignore)]
		public int StarCount { get; set; }
	}
}
