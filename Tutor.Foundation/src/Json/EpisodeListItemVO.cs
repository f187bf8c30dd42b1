/*
 * Declares the lighter JSON shape of an episode in a list: id, name, times, category, teacher,
 * room status, and two free strings, status and phase. It reuses RoomStatusVO from the detail
 * shape.
 */
using Newtonsoft.Json;
using Tutor.Foundation.Json;

namespace Tutor.Foundation.json
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class EpisodeListItemVO
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "startTime")]
        public long StartTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "endTime")]
        public long EndTime { get; set; }

        /// <summary>
        /// No converter is attached here, so category is read by the serializer's default enum
        /// handling rather than by EpisodeCategoryConverter's lowercase word mapping.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "category")]
        public EpisodeCategory Category { get; set; }

        /// <summary>
        /// Status stays the raw string, so callers compare text rather than EpisodeStatus values.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "status")]
        public string Status { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "teacher")]
        public TeacherVO Teacher { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "phase")]
        public string Phase { get; set; }
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "teacherRoomStatus")]
        public RoomStatusVO TeacherRoomStatus { get; set; }
    }
}
