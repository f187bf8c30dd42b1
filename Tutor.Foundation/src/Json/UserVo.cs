/*
 * Maps a user's id, avatar id and nickname from JSON; RewardRankingItem nests it as its user.
 */
namespace Tutor.Foundation.Json
{
	/// <summary>
	/// Only the three attributed properties are read or written under OptIn; a missing avatarId or
	/// nickname stays null.
	/// </summary>
	[Newtonsoft.Json.JsonObject( Newtonsoft.Json.MemberSerialization.OptIn )]
	public class UserVo
	{
		/// <summary>
		/// 用户ID
		/// </summary>
		[Newtonsoft.Json.JsonProperty( PropertyName = "id", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore )]
		public int Id { get; set; }

		/// <summary>
		/// 头像ID
		/// </summary>
		[Newtonsoft.Json.JsonProperty( PropertyName = "avatarId", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore )]
		public string AvatarId { get; set; }

		/// <summary>
		/// 昵称
		/// </summary>
		[Newtonsoft.Json.JsonProperty( PropertyName = "nickname", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore )]
		public string Nickname { get; set; }
	}
}
