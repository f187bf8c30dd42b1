/*
 * Maps a team's correct-rate leaderboard entry and supplies TeamRatioRankBase's Ratio and Score
 * from its own fields.
 */
using Tutor.Foundation.Util.Extension;

namespace Tutor.Foundation.Json
{
	/// <summary>
	/// 班级在排行榜中的个人信息
	/// </summary>
	[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
	public class TeamCorrectRateRankItemVo:TeamRatioRankBase
	{
		[Newtonsoft.Json.JsonProperty(PropertyName="correctRate",NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
		public double CorrectRate { get; set; }

		[Newtonsoft.Json.JsonProperty(PropertyName="deltaScore",NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
		public int DeltaScore { get; set; }

		/// <summary>
		/// 正确率百分数
		/// </summary>
		public override int Ratio => CorrectRate.ToPercentage();

		/// <summary>
		/// Both overrides are recomputed on each read, so changing CorrectRate or DeltaScore
		/// changes Ratio or Score at once.
		/// </summary>
		public override int Score => DeltaScore;
	}
}
