using System;

using Newtonsoft.Json;

namespace Tutor.Logic.URL
{
	/// <summary>
	/// Item for deserializing
	/// </summary>
	public class ResourceServerItem
	{
		/// <summary>
		/// Base Url
		/// </summary>
		[JsonProperty("url")]
		public String BaseUrl { get; set; }
		/// <summary>
		/// Is CDN server or not (Get from API url)
		/// </summary>
		[JsonProperty("cdn")]
		public Boolean IsCdnServer { get; set; }
	}
}
