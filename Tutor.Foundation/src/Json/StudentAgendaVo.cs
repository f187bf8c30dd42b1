/*
 * Json.NET models for a student's paged agenda. StudentAgendaItemVo is the common base. Episode
 * and jam items extend it, and the lesson variants extend those. A page holds the items as the
 * base type, and each element goes through EpisodePageItemConverter. AgendaType.IsEpisode groups
 * the episode-like agenda types, and DisplayLabel supplies equality by text for its labels.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    public static class AgendaTypeExtensions
    {
        /// <summary>
        /// True for exactly three values, Episode, TeamEpisode and MentorEpisodeGroup; any other
        /// AgendaType, including a newly added one, gives false until it is listed here.
        /// </summary>
        public static bool IsEpisode(this AgendaType type)
        {
            return type == AgendaType.Episode || type == AgendaType.TeamEpisode ||
                   type == AgendaType.MentorEpisodeGroup;
        }
    }

    /// <summary>
    /// Base for every agenda item in StudentEpisodePage.List; StartTime and EndTime use the
    /// millisecond-epoch converter, while TimeDesc is a separate display string sent as is.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class StudentAgendaItemVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "type")]
        public AgendaType Type { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "subName")]
        public string SubName { get; set; }

        /// <summary>
        /// The property is named SubjectVo but maps to the JSON key "subject".
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "subject")]
        public SubjectVo SubjectVo { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "timeDesc")]
        public string TimeDesc { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "phase")]
        public EpisodePhase Phase { get; set; }

        /// <summary>
        /// The property name DispalyLabel differs from the JSON key "displayLabels"; renaming the
        /// property does not change the wire format, only changing PropertyName does.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "displayLabels")]
        public List<DisplayLabel> DispalyLabel { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "startTime")]
        [JsonConverter(typeof(MillisecondEpochLocalTimeConverter))]
        public System.DateTime StartTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "endTime")]
        [JsonConverter(typeof(MillisecondEpochLocalTimeConverter))]
        public System.DateTime EndTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "unread")]
        public bool Unread { get; set; }
    }

    /// <summary>
    /// Adds episode-only fields; note the JSON key for the teacher is "teacherVO" with capital
    /// letters, unlike the camelCase keys elsewhere.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class EpisodeAgendaItemVo : StudentAgendaItemVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "category")]
        public EpisodeCategory Category { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "teacherVO")]
        public TeacherVo TeacherVo { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "replayReady")]
        public bool ReplayReady { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "tutorialPhase")]
        public string TutorialPhase { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "withHomework")]
        public bool WithHomework { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "studentHomework")]
        public StudentHomework StudentHomework { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class LessonEpisodeAgendaItemVo : EpisodeAgendaItemVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "lesson")]
        public LessonVo Lesson { get; set; }
    }
    
    /// <summary>
    /// Derives from JamAgendaItemVo, declared below; declaration order does not matter in C#.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class LessonJamAgendaItemVo : JamAgendaItemVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "lesson")]
        public LessonVo Lesson { get; set; }
    }

    /// <summary>
    /// OpenMsBeforeStart and CloseMsAfterStart mirror the offsets in EntranceExamVo, both as long
    /// milliseconds measured from StartTime.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class JamAgendaItemVo : StudentAgendaItemVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "jamParticipated")]
        public bool JamParticipated { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "userJamReportCreated")]
        public bool UserJamReportCreated { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "openMsBeforeStart")]
        public long OpenMsBeforeStart { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "closeMsAfterStart")]
        public long CloseMsAfterStart { get; set; }
    }

    /// <summary>
    /// Equality rests only on Text, so two labels with the same text match in List.Contains or
    /// Distinct with the default comparer.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class DisplayLabel : System.IEquatable<DisplayLabel>
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "text")]
        public string Text { get; set; }

        public bool Equals(DisplayLabel other)
        {
            // A null other never matches; two labels whose Text is null do match, because null ==
            // null is true for strings.
            if (other == null) return false;
            return other.Text == Text;
        }
    }

    /// <summary>
    /// Paging counters taken from JSON as sent; nothing here checks that CurrentPage stays within
    /// TotalPage.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class StudentPageInfo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "totalItem")]
        public int TotalItem { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "totalPage")]
        public int TotalPage { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "pageSize")]
        public int PageSize { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "currentPage")]
        public int CurrentPage { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class StudentEpisodePage
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "pageInfo")]
        public StudentPageInfo PageInfo { get; set; }

        /// <summary>
        /// Each element is read and written through EpisodePageItemConverter instead of the default
        /// contract, and the list is typed as the base class so it can hold any of the derived
        /// agenda item types above.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "list", ItemConverterType = typeof(EpisodePageItemConverter))]
        public List<StudentAgendaItemVo> List { get; set; }
    }
}
