/*
 * What a mentor's card of one student shows: names, avatar, phone numbers, the mentor's note and
 * the student's course history.
 */
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// Only members tagged with JsonProperty are read or written, under the camel-case names given
    /// there; everything else in the reply is ignored.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class MentorStudentCardVo
    {
        /// <summary>
        /// A JSON null or an absent field leaves StudentId at 0, so a zero here cannot be told
        /// apart from a missing id.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "studentId")]
        public int StudentId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "nickname")]
        public string Nickname { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "realName")]
        public string RealName { get; set; }

        /// <summary>
        /// An id string rather than image data; it stays null when the reply leaves it out.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "avatarId")]
        public string AvatarId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "account")]
        public string Account { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "parentPhoneNumber")]
        public string ParentPhoneNumber { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "description")]
        public string Description { get; set; }

        /// <summary>
        /// For value types, NullValueHandling.Ignore keeps the default, so a missing count reads as
        /// 0.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "systematicSemesterCount")]
        public int SystematicSemesterCount { get; set; }

        /// <summary>
        /// An absent or null flag reads as false, the same as an explicit false.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "nextSeasonRenewed")]
        public bool NextSeasonRenewed { get; set; }
    }
}
