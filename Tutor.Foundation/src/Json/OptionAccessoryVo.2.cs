/*
 * An accessory that adds a sequence of option strings to the base AccessoryVo. The sequence is
 * null when the JSON omits it.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class OptionAccessoryVo : AccessoryVo
    {
        [JsonProperty(PropertyName = "options", NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<string> Options { get; set; }
    }
}
