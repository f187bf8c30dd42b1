/*
 * Maps an id and nickname pair from JSON; a missing nickname stays null, a missing id 0.
 */
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
	[JsonObject(MemberSerialization.OptIn)]
	public class NickNameItem
	{
		[JsonProperty(PropertyName = "id", NullValueHandling = NullValueHandling.Ignore)]
		public int Id { get; set; }

		[JsonProperty(PropertyName = "nickname", NullValueHandling = NullValueHandling.Ignore)]
		public string Nickname { get; set; }

	}
}
