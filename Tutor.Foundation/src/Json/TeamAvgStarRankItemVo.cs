/*
 * Maps one team's average-star entry on top of TeamRankBase, adding a score delta, the average
 * star count and a ranking score.
 */
namespace Tutor.Foundation.Json
{
	/// <summary>
	/// 一个班级的亮星平均数信息
	/// </summary>
	[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
	public class TeamAvgStarRankItemVo:TeamRankBase
	{
		/// <summary>
		/// An int, while AvgStarCount and Score are doubles taken as sent.
		/// </summary>
		[Newtonsoft.Json.JsonProperty(PropertyName="deltaScore",NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
		public int DeltaScore { get; set; }

		[Newtonsoft.Json.JsonProperty(PropertyName="avgStarCount",NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
		public double AvgStarCount { get; set; }

		/// <summary>
		/// 用于排名的分数
		/// </summary>
		[Newtonsoft.Json.JsonProperty(PropertyName="score",NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
		public double Score { get; set; }
	}
}
