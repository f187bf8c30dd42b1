using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
	/// <summary>
	/// 宝石排名
	/// </summary>
	[JsonObject( MemberSerialization.OptIn )]
	public class RewardRankVo
	{
		/// <summary>
		/// 宝石排名Id
		/// </summary>
		[JsonProperty( PropertyName = "id",NullValueHandling  = NullValueHandling.Ignore)]
		public long Id { get; set; }

		/// <summary>
		/// 宝石排名条目
		/// </summary>
		[JsonProperty( PropertyName = "rewardRankingItems", NullValueHandling = NullValueHandling.Ignore )]
		public List<RewardRankingItem> RewardRankingItems { get; set; }
	}
}
