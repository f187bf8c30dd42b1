/*
 * Json.NET data models for entrance exams: a listing, per-exam detail, and a report. The report
 * nests keypoint and question results and a grade, subject and level classification. The list item
 * and detail types extend EntranceExamVo, which holds the shared name, time window and
 * participation flag. Every class uses opt-in serialization, so only members carrying JsonProperty
 * reach JSON. That is why the computed keypoint Score is never read or written.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// Exams may be null after reading if the JSON omits "exams" or sends null, because
    /// NullValueHandling.Ignore leaves the property unset.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class EntranceExamListVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "exams")]
        public IEnumerable<EntranceExamItemVo> Exams { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "hasCompletedExams")]
        public bool HasCompletedExams { get; set; }
    }
    
    /// <summary>
    /// Adds only a status to the shared exam fields, for entries in EntranceExamListVo.Exams.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class EntranceExamItemVo : EntranceExamVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "status")]
        public EntranceExamStatus Status { get; set; }
    }

    /// <summary>
    /// Declares its own Status rather than inheriting one, since EntranceExamVo has none; adding
    /// Status to the base would collide with this property and with EntranceExamItemVo's.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class EntranceExamDetailVo : EntranceExamVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "questionCount")]
        public int QuestionCount { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "fullMark")]
        public double FullMark { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "url")]
        public string Url { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "status")]
        public EntranceExamStatus Status { get; set; }
    }

    /// <summary>
    /// Exam is typed as the base EntranceExamVo, so any "status", "questionCount" or "url" keys
    /// inside "exam" are dropped when reading.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class EntranceExamReportVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "exam")]
        public EntranceExamVo Exam { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "score")]
        public double Score { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "levelDesc")]
        public string LevelDesc { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "levelRuleDesc")]
        public string LevelRuleDesc { get; set; }

        /// <summary>
        /// Keypoints is a List while Questions is only an IEnumerable, so callers can index and
        /// mutate keypoints but not questions without copying.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "keypoints")]
        public List<EntranceExamKeypointReportVo> Keypoints { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "questions")]
        public IEnumerable<EntranceExamQuestionReportVo> Questions { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "analysisUrl")]
        public string AnalysisUrl { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "gradeLevel")]
        public GradeLevelVo GradeLevel { get; set; }
    }

    /// <summary>
    /// Base exam fields shared by the list, detail and report models; StartTime and EndTime use the
    /// same millisecond-epoch converter as the agenda models.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class EntranceExamVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "jamId")]
        public int JamId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "startTime")]
        [JsonConverter(typeof(MillisecondEpochLocalTimeConverter))]
        public DateTime StartTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "endTime")]
        [JsonConverter(typeof(MillisecondEpochLocalTimeConverter))]
        public DateTime EndTime { get; set; }

        /// <summary>
        /// Both offsets are plain millisecond counts stored as long, and both are measured from
        /// StartTime, not from EndTime.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "openMsBeforeStart")]
        public long OpenMsBeforeStart { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "closeMsAfterStart")]
        public long CloseMsAfterStart { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "participated")]
        public bool Participated { get; set; }
    }

    /// <summary>
    /// Holds a single score; unlike EntranceExamReportVo it carries no level or breakdown.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class BasicJamUserReportVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "score")]
        public double Score { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class BasicLevelVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "name")]
        public string Name { get; set; }
    }

    /// <summary>
    /// Pairs a score with a BasicLevelVo; the code here does not use it to derive LevelDesc or any
    /// other field.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class BasicLevelRule
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "score")]
        public double Score { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "level")]
        public BasicLevelVo Level { get; set; }
    }

    /// <summary>
    /// Per-keypoint tally of answered questions; the ratio is derived locally in Score, not sent by
    /// the server.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class EntranceExamKeypointReportVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "questionCount")]
        public int QuestionCount { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "correctQuestionCount")]
        public int CorrectQuestionCount { get; set; }

        /// <summary>
        /// Has no JsonProperty, so under opt-in serialization it is computed on every get and never
        /// serialized.
        /// </summary>
        public double Score
        {
            get
            {
                // A keypoint with no questions counts as fully correct, avoiding a 0/0 that would
                // give NaN.
                if (QuestionCount == 0) return 1;
                // The cast forces floating-point division: 3 correct of 4 gives 0.75, whereas
                // integer division would give 0.
                return CorrectQuestionCount / (double) QuestionCount;
            }
        }
    }

    /// <summary>
    /// ScoreRatio is taken from JSON as sent; nothing here clamps it or checks it against Status.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class EntranceExamQuestionReportVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "index")]
        public int Index { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "scoreRatio")]
        public double ScoreRatio { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "status")]
        public EntranceExamQuestionStatus Status { get; set; }
    }

    /// <summary>
    /// Groups the grade, subject and lesson level that an exam report is classified under; each
    /// part may be null if absent.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class GradeLevelVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "grade")]
        public GradeVo Grade { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "subject")]
        public SubjectVo Subject { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "level")]
        public LessonLevelVo Level { get; set; }
    }

    /// <summary>
    /// Also used as the "subject" of StudentAgendaItemVo, so changes to its keys affect agenda
    /// parsing too.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class SubjectVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "programming")]
        public bool Programming { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class LessonLevelVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "name")]
        public string Name { get; set; }
    }
}
