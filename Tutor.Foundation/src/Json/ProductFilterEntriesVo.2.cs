/*
 * Maps one product filter: its name, the query parameter name it sets, its options, a default
 * option id and raw parent-option data.
 */
using Tutor.Foundation.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
	/// <summary>
	/// 产品筛选列表
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class ProductFilterEntriesVo
	{
		[JsonProperty(PropertyName = "defaultOptionId", NullValueHandling = NullValueHandling.Ignore)]
		public int DefaultOptionId { get; set; }

		[JsonProperty(PropertyName = "filterName", NullValueHandling = NullValueHandling.Ignore)]
		public string FilterName { get; set; }

		/// <summary>
		/// Null if options is omitted; entries keep the order sent.
		/// </summary>
		[JsonProperty(PropertyName = "options", NullValueHandling = NullValueHandling.Ignore)]
		public List<OptionVo> Options { get; set; }

		/// <summary>
		/// Kept as an untyped JObject, so its shape is only interpreted by whoever reads it, not
		/// checked during deserialization.
		/// </summary>
		[JsonProperty(PropertyName = "parentOptionIds", NullValueHandling = NullValueHandling.Ignore)]
		public JObject ParentOptionIds { get; set; }

		[JsonProperty(PropertyName = "queryName", NullValueHandling = NullValueHandling.Ignore)]
		public string QueryName { get; set; }
	}
}
