/*
 * Defines the Json.NET shapes that JSON payloads are read into: exercise questions, gallery
 * images, rank lists, episodes, lectures, products, homework reports and jam details. Each class
 * marked opt-in maps only members that carry JsonProperty. Computed helpers such as DisplayRank,
 * SubjectName or Entry are therefore derived after deserialization and never written out. Two
 * converters turn millisecond Unix timestamps into DateTime on read and throw on write, so any
 * type using them can be read but not serialized. RankBase lets honor list items and homework
 * ranks expose avatar, nickname, display rank and display content through the same members.
 */
using System;
using Tutor.Foundation.Util;
using System.Collections.Generic;
using Tutor.Foundation.Util.Extension;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Tutor.Foundation.Json {
    /// <summary>
    /// The inner object of a nested payload, holding the actual question array under "questions";
    /// ExerciseQuestions is the outer object.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ExerciseQuestionVos {
        /// <summary>
        /// A missing or null "questions" key leaves the list null rather than empty, so callers
        /// must check before iterating.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "questions")]
        public List<json.ExerciseQuestionVO> Questions { get; set; }
    }

    /// <summary>
    /// The payload nests the list one level, as {"questions":{"questions":[...]}}, so the question
    /// list ends up at ExerciseQuestions.Questions.Questions after deserialization.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ExerciseQuestions {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "questions")]
        public ExerciseQuestionVos Questions { get; set; }
    }

    /// <summary>
    /// Metadata for one gallery image; Width, Height and Size are ints, so a missing key leaves
    /// each at 0.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class GalleryImageMetaVo {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "imageId")]
        public string ImageId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "format")]
        public string Format { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "width")]
        public int Width { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "height")]
        public int Height { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "size")]
        public int Size { get; set; }
    }

    /// <summary>
    /// Adds "shareInfo" to the inherited image keys; the base class's JsonProperty members still
    /// map, because opt-in is decided per member.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class GalleryImageMetaWithShareInfoVo : GalleryImageMetaVo {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "shareInfo")]
        public ShareInfoVo ShareInfo { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ShareInfoVo {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "imageId")]
        public string ImageId { get; set; }
    }

    /// <summary>
    /// One row of an honor rank list, carrying avatar and nickname from RankBase plus its own user
    /// id, ordinal and content.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class HonorRankListItemVo : RankBase {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "userId")]
        public int UserId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "ordinal")]
        public int Ordinal { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "content")]
        public string Content { get; set; }

        /// <summary>
        /// Shows the raw content text as the row's display line.
        /// </summary>
        public override string DisplayContent {
            get { return Content; }
        }

        /// <summary>
        /// Ordinal is zero-based in the payload, so adding one gives the shown rank: ordinal 0
        /// displays as 1 and ordinal 4 as 5.
        /// </summary>
        public override int DisplayRank {
            get { return Ordinal + 1; }
        }
    }

    /// <summary>
    /// A titled group of honor rank rows; an absent "rankItems" key leaves RankItems null.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class HonorRankListGroupVo {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "title")]
        public string Title { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "rankItems")]
        public HonorRankListItemVo[] RankItems { get; set; }
    }

    /// <summary>
    /// One episode row in a list; StartTime and EndTime pass through the local-time converter,
    /// while CreatedTime and UpdatedTime stay raw longs.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class InnerEpisodeListItemVo {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "teacherId")]
        public int TeacherId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "teacherName")]
        public string TeacherName { get; set; }

        /// <summary>
        /// Converted from millisecond Unix time to local DateTime on read; serializing this class
        /// throws because the converter does not write.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "startTime")]
        [JsonConverter(typeof(MillisecondEpochLocalTimeConverter))]
        public DateTime StartTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "endTime")]
        [JsonConverter(typeof(MillisecondEpochLocalTimeConverter))]
        public DateTime EndTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "category")]
        public EpisodeCategory Category { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "status")]
        public EpisodeStatus Status { get; set; }

        /// <summary>
        /// Read from the key "createTime" and kept as a raw long, unlike StartTime, which goes
        /// through the converter.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "createTime")]
        public long CreatedTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "updatedTime")]
        public long UpdatedTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "withHomework")]
        public bool WithHomework { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "episodeType")]
        public int EpisodeType { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "withMentor")]
        public bool WithMentor { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "lessonId")]
        public int LessonId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "lessonName")]
        public string LessonName { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "subject")]
        public SubjectType Subject { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "lessonCategory")]
        public LessonCategory LessonCategory { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "phase")]
        public PhaseType Phase { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "internal")]
        public bool Internal { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "paidCount")]
        public int PaidCount { get; set; }

        /// <summary>
        /// Has no JsonProperty, so it is computed on each read from the enum's description through
        /// the GetEnumDescription extension and is never serialized; LessonCategoryName and
        /// PhaseName work the same way.
        /// </summary>
        public string SubjectName {
            get { return Subject.GetEnumDescription(); }
        }

        public string LessonCategoryName {
            get { return LessonCategory.GetEnumDescription(); }
        }

        public string PhaseName {
            get { return Phase.GetEnumDescription(); }
        }
    }

    /// <summary>
    /// Extends the episode list item with the nested lecture object found under "lecture".
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class LectureEpisodeListItemVo : json.EpisodeListItemVO {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "lecture")]
        public LectureVo Lecture { get; set; }
    }

    /// <summary>
    /// Wraps the "list" array of episode items in a single object.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class EpisodeList {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "list")]
        public IEnumerable<json.EpisodeListItemVO> Episodes {
            get; set;
        }
    }

    /// <summary>
    /// Unlike InnerEpisodeListItemVo, StartTime, EndTime, CreatedTime and UpdatedTime here stay raw
    /// longs with no converter, so callers must convert them themselves.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class LectureVo {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "episodeId")]
        public int EpisodeId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "teacherId")]
        public int TeacherId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "startTime")]
        public long StartTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "endTime")]
        public long EndTime { get; set; }

        /// <summary>
        /// Kept as a plain string here, whereas episode and homework statuses map to enums.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "status")]
        public string Status { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "price")]
        public double Price { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "studentLimit")]
        public int StudentLimit { get; set; }

        /// <summary>
        /// Nested objects such as Grade, Product and Region stay null when their keys are absent.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "grade")]
        public GradeVo Grade { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "content")]
        public string Content { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "imageIds")]
        public IEnumerable<string> ImageIds { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "createdTime")]
        public long CreatedTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "updatedTime")]
        public long UpdatedTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "product")]
        public ProductVo Product { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "region")]
        public RegionVo Region { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "keynoteEditable")]
        public bool KeynoteEditable { get; set; }
    }

    /// <summary>
    /// Sale data for a product; StartSaleTime and EndSaleTime are raw longs with no converter.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ProductVo {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "price")]
        public double Price { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "quantity")]
        public int Quantity { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "soldCount")]
        public int SoldCount { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "startSaleTime")]
        public long StartSaleTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "endSaleTime")]
        public long EndSaleTime { get; set; }
    }

    /// <summary>
    /// Has no JsonProperty members, so under opt-in every key inside a "region" object is skipped,
    /// and Region ends up either null or an empty instance.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class RegionVo {
    }

    /// <summary>
    /// Bundles one homework result; MyRank and TopRanks share the HomeworkRank type, so both can be
    /// shown through RankBase's display members.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class HomeworkReportVo {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "homework")]
        public Homework Homework { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "exerciseReport")]
        public HomeworkExerciseReport ExerciseReport { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "myRank")]
        public HomeworkRank MyRank { get; set; }

        /// <summary>
        /// Stays null rather than empty when "topRanks" is missing.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "topRanks")]
        public HomeworkRank[] TopRanks { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "episodeName")]
        public string EpisodeName { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "mentorNickname")]
        public string MentorNickname { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "mentorType")]
        public string MentorType { get; set; }
    }

    /// <summary>
    /// Identifies one homework assignment, with its status and the URLs for the exercise and its
    /// analysis.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Homework {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "homeworkId")]
        public int HomeworkId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "status")]
        public HomeworkStatus Status { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "exerciseUrl")]
        public string ExerciseUrl { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "analysisUrl")]
        public string AnalysisUrl { get; set; }
    }

    /// <summary>
    /// Aggregate exercise results; Difficulty and CorrectRatio are floats taken as given, not
    /// recomputed from Answers.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class HomeworkExerciseReport {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "elapsedTime")]
        public int ElapsedTime { get; set; }

        /// <summary>
        /// Holds one HomeworkAnswerReport per question, and QuestionIndex records each one's
        /// position.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "answers")]
        public HomeworkAnswerReport[] Answers { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "difficulty")]
        public float Difficulty { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "correctRatio")]
        public float CorrectRatio { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "withSubjectiveQuestion")]
        public bool WithSubjectiveQuestion { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class HomeworkAnswerReport {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "questionId")]
        public int QuestionId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "questionIndex")]
        public int QuestionIndex { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "status")]
        public HomeworkAnswerReportStatus Status { get; set; }

        /// <summary>
        /// QuestionIndex is zero-based, so index 0 displays as question 1.
        /// </summary>
        public int DisplayOrdinal {
            get { return QuestionIndex + 1; }
        }

        /// <summary>
        /// True for every status other than Unanswered, including Ungraded, so an answer still
        /// waiting to be graded counts as answered.
        /// </summary>
        public bool IsAnswered {
            get { return Status != HomeworkAnswerReportStatus.Unanswered; }
        }

        /// <summary>
        /// Only Ungraded makes this false, so an Unanswered question still counts as graded.
        /// </summary>
        public bool IsGraded {
            get { return Status != HomeworkAnswerReportStatus.Ungraded; }
        }

        /// <summary>
        /// A question scores 1 only when its status is Correct, otherwise 0. With TotalPoint fixed
        /// at 1, summing both over Answers gives the correct count over the question count: 7
        /// correct of 10 yields 7 and 10.
        /// </summary>
        public int CurrentPoint {
            get { return Status == HomeworkAnswerReportStatus.Correct ? 1 : 0; }
        }

        public int TotalPoint {
            get { return 1; }
        }
    }

    /// <summary>
    /// Shared base for rank rows: it maps avatar and nickname, and leaves DisplayContent and
    /// DisplayRank abstract and without JsonProperty, so each subclass derives them from its own
    /// fields.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public abstract class RankBase {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "avatarId")]
        public string AvatarId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "nickname")]
        public string Nickname { get; set; }

        public abstract string DisplayContent { get; }

        public abstract int DisplayRank { get; }
    }

    /// <summary>
    /// A homework ranking row, carrying its submit time and rank.
    /// </summary>
    public class HomeworkRank : RankBase {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "submittedTime")]
        [JsonConverter(typeof(MillisecondEpochLocalTimeConverter))]
        public DateTime SubmittedTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "rank")]
        public int Rank { get; set; }

        /// <summary>
        /// Formats SubmittedTime with a fixed zh-cn culture as a two-digit month followed by 月, a
        /// two-digit day followed by 日, then 24-hour time, so 5 March at 14:07 renders as "03月05日
        /// 14:07". A new CultureInfo is built on every read.
        /// </summary>
        public override string DisplayContent {
            get {
                return SubmittedTime.ToString("MM月dd日 HH:mm", new System.Globalization.CultureInfo("zh-cn"));
            }
        }

        /// <summary>
        /// Passes Rank through unchanged, unlike HonorRankListItemVo, which adds one to a
        /// zero-based ordinal.
        /// </summary>
        public override int DisplayRank {
            get { return Rank; }
        }
    }

    /// <summary>
    /// A read-only converter that turns a millisecond Unix timestamp token into a local DateTime
    /// through TimeManager.
    /// </summary>
    public class MillisecondEpochLocalTimeConverter : DateTimeConverterBase {
        /// <summary>
        /// Throws, so any attempt to serialize a property that uses this converter fails; only
        /// ReadJson is supported.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
            throw new NotSupportedException();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
            // A JSON null returns null without calling TimeManager.
            if (reader.Value == null) {
                return null;
            }

            // The unboxing cast succeeds only for an integer token, which Json.NET's reader holds
            // as Int64; a fractional number or a quoted string throws InvalidCastException here.
            return TimeManager.UnixMillisecondToLocalDateTime((long)reader.Value);
        }
    }

    /// <summary>
    /// Works like the local converter but hands the value to TimeManager's UTC conversion, so the
    /// DateTime comes back in UTC instead of local time.
    /// </summary>
    public class MillisecondEpochUtcTimeConverter : DateTimeConverterBase {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
            throw new NotSupportedException();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
            if (reader.Value == null) {
                return null;
            }

            // The same integer-only unboxing rule applies here as in the local converter.
            return TimeManager.UnixMillisecondToUtcDateTime((long)reader.Value);
        }
    }

    /// <summary>
    /// One line of jam instructions; Highlight flags a line for emphasis.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Instruction {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "content")]
        public string Content { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "highlight")]
        public bool Highlight { get; set; }
    }

    /// <summary>
    /// Details of one lesson jam: its timing, status, instructions, participation flags and the
    /// URLs used to open it.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class LessonJamDetailVo {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "lessonId")]
        public int LessonId { get; set; }

        /// <summary>
        /// Initialized to empty, so a payload without "title" leaves an empty string rather than
        /// null; SubTitle works the same way.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "title")]
        public string Title { get; set; } = string.Empty;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "subtitle")]
        public string SubTitle { get; set; } = string.Empty;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "startTime")]
        [JsonConverter(typeof(MillisecondEpochLocalTimeConverter))]
        public DateTime StartTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "endTime")]
        [JsonConverter(typeof(MillisecondEpochLocalTimeConverter))]
        public DateTime EndTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "status")]
        public JamStatus Status { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "instructions")]
        public Instruction[] Instructions { get; set; }

        /// <summary>
        /// Both offsets stay raw long values and are not combined with StartTime in this class.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "openMsBeforeStart")]
        public long OpenMsBeforeStart { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "closeMsAfterStart")]
        public long CloseMsAfterStart { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "participated")]
        public bool Participated { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "submitted")]
        public bool Submitted { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "url")]
        public string Url { get; set; }

        /// <summary>
        /// The raw entry string from the "entry" key; Entry parses it.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "entry")]
        public string NativeEntry { get; set; }

        /// <summary>
        /// Parsed lazily on first read through ZippedWebViewEntryVo.FromNativeUrl and cached in
        /// _entry. The cache is not cleared if NativeEntry is set later, and a null result is
        /// recomputed on the next read because ?? sees null again.
        /// </summary>
        public ZippedWebViewEntryVo Entry => _entry ?? (_entry = ZippedWebViewEntryVo.FromNativeUrl(NativeEntry));

        /// <summary>
        /// The cache behind Entry; it is private and has no JsonProperty, so it is never
        /// serialized.
        /// </summary>
        private ZippedWebViewEntryVo _entry;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "analysisUrl")]
        public string AnalysisUrl { get; set; }
    }

    /// <summary>
    /// A per-user jam report: the summary under "jamReport", the chapter list, and three URL
    /// prefixes for a single question, wrong questions and all questions.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class JamReportVo {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "userId")]
        public int UserId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "jamReport")]
        public LessonJamReportVo LessonJamReport { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "chapters")]
        public JamChapterVo[] Chapters { get; set; }

        /// <summary>
        /// Only the prefixes are stored; nothing in this class builds full URLs from them.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "singleQuestionUrlPrefix")]
        public string SingleQuestionUrlPrefix { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "wrongQuestionsUrlPrefix")]
        public string WrongQuestionsUrlPrefix { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "allQuestionsUrlPrefix")]
        public string AllQuestionsUrlPrefix { get; set; }
    }
}
