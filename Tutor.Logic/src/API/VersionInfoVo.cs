/*
 * The version record the update service returns for a product: the newest and the lowest
 * accepted version, the installer URL and the change log.
 */
using Newtonsoft.Json;

namespace Tutor.Logic.API
{
    [JsonObject(MemberSerialization.OptIn)]
    public class VersionInfoVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "currentVersion")]
        public string CurrentVersion { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "minVersion")]
        public string MinVersion { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "url")]
        public string Url { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "changeLog")]
        public string ChangeLog { get; set; }
    }
}
