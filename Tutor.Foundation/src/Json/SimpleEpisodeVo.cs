/*
 * Json.NET model for a compact episode record. Unlike the other agenda models, StartTime and
 * EndTime are kept as raw long values with no converter, so callers must convert them. The
 * room-open offset is an int in milliseconds. Only attributed properties are serialized.
 */
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class SimpleEpisodeVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "category")]
        public EpisodeCategory Category { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "endTime")]
        public long EndTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// This is an int here while the exam and jam offsets are long, so very large millisecond
        /// offsets would not fit.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "roomOpenMsBeforeStart")]
        public int RoomOpenMsBeforeStart { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "startTime")]
        public long StartTime { get; set; }
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "status")]
        public EpisodeStatus Status { get; set; }        
    }
}
