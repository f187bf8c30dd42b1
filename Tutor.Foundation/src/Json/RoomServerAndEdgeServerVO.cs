/*
 * Json.NET shape for a server assignment. One RoomServerAndEdgeServerVO holds an expiry value, the
 * room servers, separate audio and video edge-server lists, and free-form engine parameters. Both
 * edge lists use the same EdgeServerVO shape, so each entry carries RTP and RTCP port pairs for
 * the audio, video and profile streams, whichever list it came from.
 */
using Tutor.Foundation.Json;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tutor.Foundation.json
{
    [JsonObject(MemberSerialization.OptOut)]
    public class RoomServerAndEdgeServerVO
    {
        /// <summary>
        /// Read as a raw long; this class sets neither its unit nor its epoch.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "expiredTime")]
        public long ExpiredTime { get; set; }

        /// <summary>
        /// A missing "roomServers" key leaves this null rather than empty, so callers must check it
        /// before enumerating.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "roomServers")]
        public IEnumerable<RoomServerVO> RoomServers { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "audioEdgeServers")]
        public IEnumerable<EdgeServerVO> AudioEdgeServers { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "videoEdgeServers")]
        public IEnumerable<EdgeServerVO> VideoEdgeServers { get; set; }

        /// <summary>
        /// Kept as a JObject so that whatever keys the server sends are preserved without a fixed
        /// schema; callers read the values by key.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "engineParams")]
        public Newtonsoft.Json.Linq.JObject EngineParams { get; set; }
    }
	
    [JsonObject(MemberSerialization.OptOut)]
    public class RoomServerVO
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "host")]
        public string Host { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "alias")]
        public string Alias { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "port")]
        public int Port { get; set; }
    }
	
    [JsonObject(MemberSerialization.OptOut)]
    public class EdgeServerVO
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "host")]
        public string Host { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "alias")]
        public string Alias {get; set;}

        /// <summary>
        /// Ports are plain ints, and a port the JSON omits stays 0.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "audioRTPPort")]
        public int AudioRtpPort { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "audioRTCPPort")]
        public int AudioRtcpPort { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "videoRTPPort")]
        public int VideoRtpPort { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "videoRTCPPort")]
        public int VideoRtcpPort { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "profileRTPPort")]
        public int ProfileRtpPort { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "profileRTCPPort")]
        public int ProfileRtcpPort { get; set; }

        /// <summary>
        /// An integer code read exactly as sent; no values for it are defined here.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "edgeServerType")]
        public int EdgeServerType { get; set; }
    }
}
