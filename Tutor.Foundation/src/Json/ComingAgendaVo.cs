/*
 * Json.NET data model for an upcoming agenda entry. Under opt-in serialization only the attributed
 * properties are read or written. A JSON null is skipped on read, so value-type fields such as Id
 * and Ordinal keep their defaults. Both times go through MillisecondEpochLocalTimeConverter rather
 * than Json.NET's default date handling, and the teacher is a nested TeacherVo.
 */
using System;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ComingAgendaVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "category")]
        public EpisodeCategory Category { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "endTime")]
        [JsonConverter(typeof(MillisecondEpochLocalTimeConverter))]
        public DateTime EndTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "ordinal")]
        public int Ordinal { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "phase")]
        public EpisodePhase Phase { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "startTime")]
        [JsonConverter(typeof(MillisecondEpochLocalTimeConverter))]
        public DateTime StartTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "teacher")]
        public TeacherVo Teacher { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "type")]
        public AgendaType Type { get; set; }
    }
}
