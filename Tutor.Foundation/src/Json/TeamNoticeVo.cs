/*
 * Holds one notice posted to a team: its text, a creation time read through
 * MillisecondEpochLocalTimeConverter, an id, the posting mentor as a MentorInfoVo, and a read
 * flag.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class TeamNoticeVo
    {
        [JsonProperty(PropertyName = "content", NullValueHandling = NullValueHandling.Ignore)]
        public string Content { get; set; }

        [JsonProperty(PropertyName = "createdTime", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(MillisecondEpochLocalTimeConverter))]
        public DateTime CreatedTime { get; set; }

        [JsonProperty(PropertyName = "id", NullValueHandling = NullValueHandling.Ignore)]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "mentor", NullValueHandling = NullValueHandling.Ignore)]
        public MentorInfoVo Mentor { get; set; }

        /// <summary>
        /// Read defaults to false when the key is absent or null, so such a notice looks unread.
        /// </summary>
        [JsonProperty(PropertyName = "read", NullValueHandling = NullValueHandling.Ignore)]
        public bool Read { get; set; }
    }
}
