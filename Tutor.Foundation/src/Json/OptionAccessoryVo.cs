/*
 * Accessory form that adds a list of option strings to AccessoryVo. It uses the Set inherited from
 * that base for change notices.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class OptionAccessoryVo : AccessoryVo
    {
        private IEnumerable<string> _options;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "options")]
        public IEnumerable<string> Options
        {
            get { return _options; }
            set { Set(ref _options, value, "Options"); }
        }
    }
}
