/*
 * Maps one leaderboard row: a ranking, a score and the nested user it belongs to.
 */
namespace Tutor.Foundation.Json
{
	[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
	public class RewardRankingItem
	{
		[Newtonsoft.Json.JsonProperty(PropertyName = "ranking",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore )]
		public int Ranking { get; set; }
		[Newtonsoft.Json.JsonProperty(PropertyName = "score", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore )]
		public int Score { get; set; }
		/// <summary>
		/// Deserialized as a nested UserVo object; null when user is absent.
		/// </summary>
		[Newtonsoft.Json.JsonProperty(PropertyName = "user", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore )]
		public UserVo User { get; set; }
	}
}
