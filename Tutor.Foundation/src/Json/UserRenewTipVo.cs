using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
	/// <summary>
	/// 用户续费提示
	/// </summary>
	[JsonObject( MemberSerialization.OptIn )]
	public class UserRenewTipVo
	{
		/// <summary>
		/// 续费提示文案
		/// </summary>
		[JsonProperty( PropertyName = "renewTip", NullValueHandling = NullValueHandling.Ignore )]
		public string RenewTip { get; set; }

		/// <summary>
		/// 续费链接
		/// </summary>
		[JsonProperty( PropertyName = "renewLink", NullValueHandling = NullValueHandling.Ignore )]
		public string RenewLink { get; set; }
	}
}
