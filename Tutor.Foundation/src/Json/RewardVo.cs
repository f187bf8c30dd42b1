/*
 * Maps a reward given to a user: the user id as a long and an integer score.
 */
namespace Tutor.Foundation.Json
{
	/// <summary>
	/// 奖励
	/// </summary>
	[Newtonsoft.Json.JsonObject( Newtonsoft.Json.MemberSerialization.OptIn )]
	public class RewardVo
	{
		/// <summary>
		/// Held as long, whereas UserVo.Id is an int, so assigning between them needs a cast.
		/// </summary>
		[Newtonsoft.Json.JsonProperty( PropertyName = "userId", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore )]
		public long UserId { get; set; }

		/// <summary>
		/// 奖励分数
		/// </summary>
		[Newtonsoft.Json.JsonProperty( PropertyName = "score", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore )]
		public int Score { get; set; }
	}
}
