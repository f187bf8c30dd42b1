/*
 * Maps one selectable filter option; IsAllFilter has no attribute, so under OptIn it is computed
 * locally and never written to JSON.
 */
using Newtonsoft.Json;
using Tutor.Foundation.Json;

namespace Tutor.Foundation.Json
{
	/// <summary>
	/// 选项
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class OptionVo
	{
		[JsonProperty(PropertyName = "id", NullValueHandling = NullValueHandling.Ignore)]
		public int Id { get; set; }

		[JsonProperty(PropertyName = "name", NullValueHandling = NullValueHandling.Ignore)]
		public string Name { get; set; }

		/// <summary>
		/// Both null and "" make IsAllFilter true; a whitespace value such as " " does not.
		/// </summary>
		[JsonProperty(PropertyName = "value", NullValueHandling = NullValueHandling.Ignore)]
		public string Value { get; set; }

		/// <summary>
		/// 是否是 "全部" 选项，即value为空，其余情况为否
		/// </summary>
		public bool IsAllFilter { get { return string.IsNullOrEmpty(Value); } }
	}
}
