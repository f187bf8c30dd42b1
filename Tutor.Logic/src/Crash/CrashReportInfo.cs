/*
 * What a crash report says about the run that crashed: product, versions, device, user and episode,
 * when the dump was written and the report's id. It is kept as XML between runs and sent as JSON.
 */
using Newtonsoft.Json;

namespace Tutor.Logic.Crash
{
    [JsonObject(MemberSerialization.OptIn)]
    public class CrashReportInfo
    {
        [JsonProperty("productId")]
        public int ProductId { get; set; }

        [JsonProperty("appVersion")]
        public string AppVersion { get; set; }

        [JsonProperty("osVersion")]
        public string OsVersion { get; set; }

        [JsonProperty("deviceId")]
        public string DeviceId { get; set; }

        [JsonProperty("userId")]
        public int UserId { get; set; }

        [JsonProperty("episodeId")]
        public int EpisodeId { get; set; }

        [JsonProperty("custom")]
        public string Custom { get; set; }

        [JsonProperty("timestamp")]
        public long Timestamp { get; set; }

        [JsonProperty("guid")]
        public string Guid { get; set; }
    }
}
