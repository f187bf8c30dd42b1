/*
 * Identifies a mentor by ids, several name forms, school and mentor type, all read under opt-in
 * mapping with nulls ignored. TeamNoticeVo uses this type for the author of a notice.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class MentorInfoVo
    {
        /// <summary>
        /// AvatarId and TeacherAvatarId are kept as plain strings from separate keys, and this
        /// class holds no rule for choosing between them.
        /// </summary>
        [JsonProperty(PropertyName = "avatarId", NullValueHandling = NullValueHandling.Ignore)]
        public string AvatarId { get; set; }

        [JsonProperty(PropertyName = "teacherAvatarId", NullValueHandling = NullValueHandling.Ignore)]
        public string TeacherAvatarId { get; set; }

        /// <summary>
        /// Id is an int, so an absent or null id reads as 0.
        /// </summary>
        [JsonProperty(PropertyName = "id", NullValueHandling = NullValueHandling.Ignore)]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "identity", NullValueHandling = NullValueHandling.Ignore)]
        public string Identity { get; set; }

        [JsonProperty(PropertyName = "name", NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "shortname", NullValueHandling = NullValueHandling.Ignore)]
        public string Shortname { get; set; }

        [JsonProperty(PropertyName = "nickname", NullValueHandling = NullValueHandling.Ignore)]
        public string Nickname { get; set; }

        [JsonProperty(PropertyName = "school", NullValueHandling = NullValueHandling.Ignore)]
        public string School { get; set; }

        [JsonProperty(PropertyName = "mentorType", NullValueHandling = NullValueHandling.Ignore)]
        public string MentorType { get; set; }
    }
}
