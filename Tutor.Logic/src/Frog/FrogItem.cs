/*
 * Describes one JSON record keyed by an integer Id, for reading and writing with Newtonsoft.Json.
 * It carries a timestamp, product, URL, an optional episode and duration, user, device, screen and
 * network details, free-form Custom text and a sequence number. The class holds no logic: every
 * member is a plain auto-property, and the attributes alone decide the JSON shape.
 */
using Newtonsoft.Json;
using Tutor.Foundation.Interface;

namespace Tutor.Logic.Frog
{
    /// <summary>
    /// With OptIn, only members that carry JsonProperty are read or written, so a new property
    /// stays out of the JSON until it is given the attribute. Each attribute also fixes the JSON
    /// key, so renaming a C# property leaves the key unchanged.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class FrogItem: IHasId
    {
        [JsonProperty("Id", NullValueHandling = NullValueHandling.Ignore)]
        public int Id { get; set; }

        [JsonProperty("Timestamp", NullValueHandling = NullValueHandling.Ignore)]
        public long Timestamp { get; set; }

        [JsonProperty("ProductId", NullValueHandling = NullValueHandling.Ignore)]
        public int ProductId { get; set; }

        [JsonProperty("Url", NullValueHandling = NullValueHandling.Ignore)]
        public string Url { get; set; }

        /// <summary>
        /// NullValueHandling.Ignore only affects members that can be null: the strings and the two
        /// int? values, which are left out when null. The non-nullable int and long values are
        /// always written, so an unset ScreenWidth still appears as 0.
        /// </summary>
        [JsonProperty("EpisodeId", NullValueHandling = NullValueHandling.Ignore)]
        public int? EpisodeId { get; set; }

        [JsonProperty("Duration", NullValueHandling = NullValueHandling.Ignore)]
        public int? Duration { get; set; }

        [JsonProperty("UserId", NullValueHandling = NullValueHandling.Ignore)]
        public string UserId { get; set; }

        [JsonProperty("Device", NullValueHandling = NullValueHandling.Ignore)]
        public string Device { get; set; }

        [JsonProperty("DeviceId", NullValueHandling = NullValueHandling.Ignore)]
        public string DeviceId { get; set; }

        [JsonProperty("GlobalDeviceId", NullValueHandling = NullValueHandling.Ignore)]
        public string GlobalDeviceId { get; set; }

        [JsonProperty("OsVersion", NullValueHandling = NullValueHandling.Ignore)]
        public string OsVersion { get; set; }

        [JsonProperty("AppVersion", NullValueHandling = NullValueHandling.Ignore)]
        public string AppVersion { get; set; }

        [JsonProperty("ScreenWidth", NullValueHandling = NullValueHandling.Ignore)]
        public int ScreenWidth { get; set; }

        [JsonProperty("ScreenHeight", NullValueHandling = NullValueHandling.Ignore)]
        public int ScreenHeight { get; set; }

        [JsonProperty("NetworkType", NullValueHandling = NullValueHandling.Ignore)]
        public int NetworkType { get; set; }

        [JsonProperty("Custom", NullValueHandling = NullValueHandling.Ignore)]
        public string Custom { get; set; }

        [JsonProperty("SeqId", NullValueHandling = NullValueHandling.Ignore)]
        public long SeqId { get; set; }
    }
}
