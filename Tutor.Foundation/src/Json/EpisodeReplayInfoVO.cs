/*
 * Describes replay data for an episode: an id, a media info string, a duration in milliseconds,
 * resource ids, and a count and a CHV list for user data and for each audio and video RTP and RTCP
 * stream. It also holds an offline size, a data version, a timestamp and CHF. These are public
 * fields rather than properties; opt-in serialization reads and writes them the same way once they
 * are marked with JsonProperty.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tutor.Foundation.json
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class EpisodeReplayInfoVO
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "mediaInfo")]
        public string MediaInfo;

        /// <summary>
        /// The Ms suffix is the only unit named: 90000 means 90 seconds.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "durationMs")]
        public long DurationMs;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "resourceIds")]
        public IEnumerable<string> ResourceIds;

        /// <summary>
        /// Each count sits beside a CHV list for the same stream; nothing here checks that a count
        /// equals its list's length.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "userDataChunkCount")]
        public int UserDataChunkCount;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "audioRtpChunkCount")]
        public int AudioRtpChunkCount;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "audioRtcpChunkCount")]
        public int AudioRtcpChunkCount;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "videoRtpChunkCount")]
        public int VideoRtpChunkCount;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "videoRtcpChunkCount")]
        public int VideoRtcpChunkCount;

        /// <summary>
        /// A double, so fractional sizes survive the round trip.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "offlineSize")]
        public double OfflineSize;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "dataVersion")]
        public int DataVersion;

        /// <summary>
        /// unix time
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "livecastTimestamp")]
        public long LivecastTimestamp;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "CHF")]
        public int CHF;

        /// <summary>
        /// Every CHV list ignores nulls, so a null or missing list leaves the field null rather
        /// than empty; callers must check before enumerating.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "userDataChunkCHV")]
        public IEnumerable<string> UserDataChunkChv;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "audioRtpChunkCHV")]
        public IEnumerable<string> AudioRtpChunkChv;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "audioRtcpChunkCHV")]
        public IEnumerable<string> AudioRtcpChunkChv;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "videoRtpChunkCHV")]
        public IEnumerable<string> VideoRtpChunkChv;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "videoRtcpChunkCHV")]
        public IEnumerable<string> VideoRtcpChunkChv;
    }
}
