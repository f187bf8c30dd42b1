/*
 * Bundles the engine's parameter blob with the room, audio-edge and video-edge server lists
 * exchanged as JSON.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

// ReSharper disable InconsistentNaming

namespace Tutor.Logic.Assigner
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerParams
    {
        /// <summary>
        /// Not serialized itself; it gets or replaces the raw JSON text of engineParams, returning
        /// an empty string when none is set.
        /// </summary>
        public string EngineParams
        {
            get { return RawEngineParams?.Value?.ToString() ?? string.Empty; }
            set { RawEngineParams = new JRaw(value); }
        }

        /// <summary>
        /// JRaw passes the engine parameters through as JSON text verbatim instead of parsing or
        /// quoting them.
        /// </summary>
        [JsonProperty(PropertyName = "engineParams", NullValueHandling = NullValueHandling.Ignore)]
        public JRaw RawEngineParams { get; set; }

        [JsonProperty(PropertyName = "roomServers", NullValueHandling = NullValueHandling.Ignore)]
        public RoomServerVo[] RoomServers { get; set; }

        [JsonProperty(PropertyName = "audioEdgeServers", NullValueHandling = NullValueHandling.Ignore)]
        public EdgeServerVo[] AudioEdgeServers { get; set; }

        [JsonProperty(PropertyName = "videoEdgeServers", NullValueHandling = NullValueHandling.Ignore)]
        public EdgeServerVo[] VideoEdgeServers { get; set; }

        /// <summary>
        /// When the server lists should be fetched again (the older units keep it with the row).
        /// </summary>
        public long ExpiredTime { get; set; }
    }
}
