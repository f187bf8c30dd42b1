/*
 * Holds one material item: its id, its content and a sequence of accessories.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class MaterialVo
    {
        [JsonProperty(PropertyName = "id", NullValueHandling = NullValueHandling.Ignore)]
        public int Id { get; set; }
        [JsonProperty(PropertyName = "content", NullValueHandling = NullValueHandling.Ignore)]
        public int Content { get; set; }
        /// <summary>
        /// Typed as the base AccessoryVo; OptionAccessoryVo adds options on top of it.
        /// </summary>
        [JsonProperty(PropertyName = "accessories", NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<AccessoryVo> Accessories { get; set; }
    }
}
