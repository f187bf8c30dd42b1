/*
 * Describes a student's account summary: identity, contact numbers, schools, grade, balance,
 * counters and account flags. Mapping is opt-in with nulls ignored, so absent strings and objects
 * stay null while absent counts and flags read as 0 and false. The DebuggerDisplay attribute only
 * changes how an instance is shown in the debugger, using Id, Nickname and UserType.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using System.Diagnostics;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    [DebuggerDisplay("Id = {Id}, Name = {Nickname}, UserType = {UserType}")]
    public class StudentSummaryVo
    {
        [JsonProperty(PropertyName = "id", NullValueHandling = NullValueHandling.Ignore)]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "userType", NullValueHandling = NullValueHandling.Ignore)]
        public UserType UserType { get; set; }

        [JsonProperty(PropertyName = "identity", NullValueHandling = NullValueHandling.Ignore)]
        public string Identity { get; set; }

        [JsonProperty(PropertyName = "nickname", NullValueHandling = NullValueHandling.Ignore)]
        public string Nickname { get; set; }

        /// <summary>
        /// Balance is kept as a string exactly as sent, so any arithmetic on it needs parsing
        /// first.
        /// </summary>
        [JsonProperty(PropertyName = "balance", NullValueHandling = NullValueHandling.Ignore)]
        public string Balance { get; set; }

        /// <summary>
        /// School and Gaozhong each hold one SchoolVo, while CanonicalSchool and CanonicalGaozhong
        /// hold arrays read from their own keys. Nothing here links a single value to its array.
        /// </summary>
        [JsonProperty(PropertyName = "school", NullValueHandling = NullValueHandling.Ignore)]
        public SchoolVo School { get; set; }

        [JsonProperty(PropertyName = "canonicalSchool", NullValueHandling = NullValueHandling.Ignore)]
        public SchoolVo[] CanonicalSchool { get; set; }

        [JsonProperty(PropertyName = "gaozhong", NullValueHandling = NullValueHandling.Ignore)]
        public SchoolVo Gaozhong { get; set; }

        [JsonProperty(PropertyName = "canonicalGaozhong", NullValueHandling = NullValueHandling.Ignore)]
        public SchoolVo[] CanonicalGaozhong { get; set; }

        /// <summary>
        /// Both phone numbers are plain strings, with no format checks in this class.
        /// </summary>
        [JsonProperty(PropertyName = "studentPhoneNumber", NullValueHandling = NullValueHandling.Ignore)]
        public string StudentPhoneNumber { get; set; }

        [JsonProperty(PropertyName = "parentPhoneNumber", NullValueHandling = NullValueHandling.Ignore)]
        public string ParentPhoneNumber { get; set; }

        [JsonProperty(PropertyName = "unusedCouponCount", NullValueHandling = NullValueHandling.Ignore)]
        public int UnusedCouponCount { get; set; }

        [JsonProperty(PropertyName = "replaySuccessEpisodeCount", NullValueHandling = NullValueHandling.Ignore)]
        public int ReplaySuccessEpisodeCount { get; set; }

        [JsonProperty(PropertyName = "studyPhase", NullValueHandling = NullValueHandling.Ignore)]
        public string StudyPhase { get; set; }

        [JsonProperty(PropertyName = "grade", NullValueHandling = NullValueHandling.Ignore)]
        public GradeVo Grade { get; set; }

        /// <summary>
        /// InBlackList and PasswordExist read as false when their keys are absent or null.
        /// </summary>
        [JsonProperty(PropertyName = "inBlackList", NullValueHandling = NullValueHandling.Ignore)]
        public bool InBlackList { get; set; }

        [JsonProperty(PropertyName = "passwordExist", NullValueHandling = NullValueHandling.Ignore)]
        public bool PasswordExist { get; set; }

        [JsonProperty(PropertyName = "avatar", NullValueHandling = NullValueHandling.Ignore)]
        public string Avatar { get; set; }
    }
}
