/*
 * Maps the compatibleVersions integer array from JSON; it is null, not empty, when the key is
 * missing.
 */
namespace Tutor.Foundation.Json
{
	/// <summary>
	/// 回放兼容信息
	/// </summary>
	[Newtonsoft.Json.JsonObject( Newtonsoft.Json.MemberSerialization.OptIn )]
	public class ReplayCompatibleInfoVo
	{
		[Newtonsoft.Json.JsonProperty( PropertyName = "compatibleVersions", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore )]
		public int[] CompatibleVersions { get; set; }
	}
}
