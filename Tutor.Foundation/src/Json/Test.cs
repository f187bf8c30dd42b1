/*
 * Declares the Json.NET data objects for single-question quiz messages: creating and launching a
 * quiz, uploading answers, per-team and per-question statistics, teacher and student reports, and
 * the correct-count and answer-speed leaderboards, grouped by message type. Every class uses
 * opt-in serialization, so only members tagged with JsonProperty travel in JSON; Ordinal and
 * Percentage in QuizQuestionStatVo and the JsonIgnore fields of UnifiedQuizAnswersInfo never do.
 * Report objects nest a shared set of small objects (CorrectAnswerVo, QuizChoiceStatVo,
 * QuestionResultVo, UnifiedQuizVo, UnifiedUserAnswerVo), so changing one alters every message that
 * embeds it. Every property is optional and ignores nulls, so any array, list or object member may
 * be null after deserialization and callers must check before use.
 */
using System;
using System.Collections.Generic;
using Tutor.Foundation.Util.Extension;
using Newtonsoft.Json;
using System.Xml.Serialization;
using Tutor.Foundation.Interface;

namespace Tutor.Foundation.Json
{
    #region ZMQ - MessageType: 15005
    /// <summary>
    /// 新增单题快问快答测验
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class SingleQuestionQuizVo
    {
        /// <summary>
        /// A missing key leaves the default, 0 here, because Required.Default makes the property
        /// optional. NullValueHandling.Ignore applies when reading as well as writing, so a JSON
        /// null for this long is skipped rather than raising an error.
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "id", Required = Required.Default)]
        public long Id { get; set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "roomId", Required = Required.Default)]
        public int RoomId { get; set; }

        /// <summary>
        /// Is null when the key is absent; when writing, a null array is left out entirely rather
        /// than sent as null, while an empty array is sent as [].
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "questionPageIds", Required = Required.Default)]
        public int[] QuestionPageIds { get; set; }
    }
    #endregion
    #region ZMQ - MessageType: 15008
    /// <summary>
    /// 发起单题快问快答测验
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class SingleQuestionQuizParamVo
    {
        /// <summary>
        /// The one page the launched quiz is about; an absent key yields page 0 rather than an
        /// error.
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "pageId", Required = Required.Default)]
        public int PageId { get; set; }
    }
    #endregion
    #region ZMQ - MessageType: 15683
    /// <summary>
    /// Summary of one quiz broken down by team: the quiz key and start time sit at the top, and
    /// each team's figures, including per-question statistics, hang off TeamSummaryReports.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class MentorQuizReportVo
    {
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "quizId", Required = Required.Default)]
        public long QuizId { get; set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "startTime", Required = Required.Default)]
        public long StartTime { get; set; }

        /// <summary>
        /// Each entry carries its own QuizId, a field separate from the parent's; nothing in these
        /// classes keeps the two equal.
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "teamSummaryReports", Required = Required.Default)]
        public UnifiedTeamSummaryReportVo[] TeamSummaryReports { get; set; }
    }
    #endregion
    #region ZMQ - MessageType: 15685
    /// <summary>
    /// One team's part of MentorQuizReportVo, pairing the team's id and name with its average, its
    /// submitted-user count and its per-question statistics.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class UnifiedTeamSummaryReportVo
    {
        /// <summary>
        /// Team-level average as sent by the server. Per-question shares for the same team appear
        /// as CorrectRatio in each TeamQuizQuestionStatsVo below.
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "avgCorrectRate", Required = Required.Default)]
        public double AvgCorrectRate { get; set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "quizId", Required = Required.Default)]
        public long QuizId { get; set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "teamId", Required = Required.Default)]
        public int TeamId { get; set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "teamName", Required = Required.Default)]
        public string TeamName { get; set; }

        /// <summary>
        /// Per-question detail for this team; each entry carries its own PageId, the value to match
        /// against pages elsewhere in the report.
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "teamQuizQuestionStats", Required = Required.Default)]
        public TeamQuizQuestionStatsVo[] TeamQuizQuestionStats { get; set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "submittedUserCount", Required = Required.Default)]
        public int SubmittedUserCount { get; set; }
    }
    /// <summary>
    /// Holds the same per-question figures as QuizQuestionStatVo, but without TutorCorrectRatio,
    /// Ordinal or Percentage. The two types share no base, so code that handles both must treat
    /// them separately.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class TeamQuizQuestionStatsVo
    {
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "correctAnswer", Required = Required.Default)]
        public CorrectAnswerVo CorrectAnswer { get; set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "correctRatio", Required = Required.Default)]
        public double CorrectRatio { get; set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "pageId", Required = Required.Default)]
        public int PageId { get; set; }

        /// <summary>
        /// QuestionType is an enum declared elsewhere. By default Json.NET reads it from either an
        /// integer or a member-name string and writes it as an integer.
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "questionType", Required = Required.Default)]
        public QuestionType QuestionType { get; set; }

        /// <summary>
        /// Per-option tallies as QuizChoiceStatVo; Results below holds the parallel per-result
        /// tallies as QuestionResultVo, and either array may be null.
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "choices", Required = Required.Default)]
        public QuizChoiceStatVo[] Choices { get; set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "results", Required = Required.Default)]
        public QuestionResultVo[] Results { get; set; }
    }
    /// <summary>
    /// A tally of how many users produced one result value and what share that is; Result is a
    /// plain int code whose meanings are not defined in these classes.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class QuestionResultVo
    {
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "result", Required = Required.Default)]
        public int Result { get; set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "ratio", Required = Required.Default)]
        public double Ratio { get; set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "chosenUserCount", Required = Required.Default)]
        public int ChosenUserCount { get; set; }
    }
    /// <summary>
    /// The answer key for one page. It is embedded in team statistics, teacher statistics and each
    /// student's per-page result, and it can carry option indexes, text answers, or both.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class CorrectAnswerVo
    {
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "correctOptionIndexes", Required = Required.Default)]
        public List<int> CorrectOptionIndexes { get; set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "pageId", Required = Required.Default)]
        public int PageId { get; set; }

        /// <summary>
        /// An outer list of string lists. NullValueHandling only governs the property itself, so a
        /// null inside the JSON array comes through as a null entry and is not filtered out.
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "correctAnswers", Required = Required.Default)]
        public List<List<string>> CorrectAnswers { get; set; }
    }
    #endregion
    #region ZMQ - MessageType: 15695
    /// <summary>
    /// 单题测验报告-老师
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class TeacherQuizReportVo
    {
        /// <summary>
        /// 该测验平均正确率
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "averageCorrectRatio", Required = Required.Default)]
        public double AverageCorrectRatio { get; set; }

        /// <summary>
        /// 题目统计
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "questions", Required = Required.Default)]
        public List<QuizQuestionStatVo> Questions { get; set; }

        /// <summary>
        /// 测验信息
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "quiz", Required = Required.Default)]
        public UnifiedQuizVo Quiz { get; set; }

        /// <summary>
        /// 所有学生的测验正确率排名和自己的排名。
        /// 正确率相同的学生（平局）共享同一个排名，而后续的学生排名会因为“跳过”相同的排名而调整。
        /// 例如：有4位学生的正确率分别是95%、85%、85%、82%，那么他们的排名将会是：1、2、2、4。
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "studentCorrectRateRank", Required = Required.Default)]
        public CorrectRateRankListVo StudentCorrectRateRank { get; set; }

        /// <summary>
        /// Same list type as StudentCorrectRateRank but under the key studentAccCorrectRateRank.
        /// The serializer handles the two independently, so either can be present without the
        /// other.
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "studentAccCorrectRateRank", Required = Required.Default)]
        public CorrectRateRankListVo StudentAccCorrectRateRank { get; set; }

        /// <summary>
        /// 参加测验并提交的学生人数
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "submittedStudentCount", Required = Required.Default)]
        public int SubmittedStudentCount { get; set; }
    }   // TeacherQuizReportVo

    /// <summary>
    /// Per-question statistics used by both TeacherQuizReportVo and SoonRankTeacherReportVo.
    /// Besides the wire fields it has two members that opt-in mode never reads or writes.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class QuizQuestionStatVo
    {
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "choices", Required = Required.Default)]
        public QuizChoiceStatVo[] Choices { get; set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "correctAnswer", Required = Required.Default)]
        public CorrectAnswerVo CorrectAnswer { get; set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "correctRatio", Required = Required.Default)]
        public double CorrectRatio { get; set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "pageId", Required = Required.Default)]
        public int PageId { get; set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "questionType", Required = Required.Default)]
        public QuestionType QuestionType { get; set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "results", Required = Required.Default)]
        public QuestionResultVo[] Results { get; set; }

        /// <summary>
        /// An extra ratio that TeamQuizQuestionStatsVo does not carry; like the other numbers it
        /// stays 0 when the key is absent.
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "tutorCorrectRatio", Required = Required.Default)]
        public double TutorCorrectRatio { get; set; }

        /// <summary>
        /// Not part of the JSON, so it is 0 after deserialization and holds only what the caller
        /// assigns; any display order must be set by code after the report arrives.
        /// </summary>
        public int Ordinal { get; set; }
        /// <summary>
        /// Recomputed on every read from CorrectRatio through the ToPercentage extension, so it
        /// follows later changes to CorrectRatio. It has no setter and is never serialized.
        /// </summary>
        public int Percentage { get { return CorrectRatio.ToPercentage(); } }
    }
    #endregion
    #region ZMQ - MessageType: 15703
    /// <summary>
    /// Minimal quiz header shared by the teacher, rank and student report messages, holding the
    /// quiz id and its creation time.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class UnifiedQuizVo
    {
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "createdTime", Required = Required.Default)]
        public long CreatedTime { get; set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "id", Required = Required.Default)]
        public int Id { get; set; }
    }
    /// <summary>
    /// Tally for one option: the option value in Choice, whether it counts as correct, its share of
    /// answers, and how many users picked it.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class QuizChoiceStatVo
    {
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "choice", Required = Required.Default)]
        public int Choice { get; set; }

        /// <summary>
        /// An absent key reads as false, so an option whose flag was not sent cannot be told apart
        /// from one marked incorrect.
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "correct", Required = Required.Default)]
        public bool Correct { get; set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "ratio", Required = Required.Default)]
        public double Ratio { get; set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "chosenUserCount", Required = Required.Default)]
        public int ChosenUserCount { get; set; }
    }
    #endregion
    #region ZMQ - MessageType: 15707
    /// <summary>
    /// 请求学生测验报告
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class StudentQuizReportVo
    {
        /// <summary>
        /// 这里其实是学生的记录ID
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "userId", Required = Required.Default)]
        public int UserId { get; set; }

        /// <summary>
        /// 这才是学生ID
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "studentId", Required = Required.Default)]
        public int StudentId { get; set; }

        /// <summary>
        /// Rank data for this quiz. AccCorrectRateRankForSingleQuestionQuiz below uses the same
        /// type for a separate ranking under its own key.
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "correctRateRankList", Required = Required.Default)]
        public CorrectRateRankListVo CorrectRateRankList { get; set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "correctRatio", Required = Required.Default)]
        public double CorrectRatio { get; set; }

        /// <summary>
        /// Per-page answer results for this student; QuizAnswerResultVo describes how pages without
        /// a submission show up.
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "quizAnswerResult", Required = Required.Default)]
        public QuizAnswerResultVo QuizAnswerResult { get; set; }

        /// <summary>
        /// 步长x积分
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "rewardScore", Required = Required.Default)]
        public int RewardScore { get; set; }

        // SingleQuestionQuiz
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "correctSingleQuestionQuizCount", Required = Required.Default)]
        public int CorrectSingleQuestionQuizCount { get; set; }

        /// <summary>
        /// 测过的单题快问快答次数
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "testedSingleQuestionQuizCount", Required = Required.Default)]
        public int TestedSingleQuestionQuizCount { get; set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "accCorrectRateRankForSingleQuestionQuiz", Required = Required.Default)]
        public CorrectRateRankListVo AccCorrectRateRankForSingleQuestionQuiz { get; set; }
    }
    /// <summary>
    /// Wraps one dictionary from page id to that page's result. JSON object keys are strings, so
    /// Json.NET parses each key to int when reading and writes it back as decimal text; a
    /// non-numeric key makes deserialization fail. Use TryGetValue or ContainsKey for lookups,
    /// since the indexer throws KeyNotFoundException for a page that is not present.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class QuizAnswerResultVo
    {
        /// <summary>
        /// 只返回了提交答案的网页的结果，空的网页应该都是错的
        /// Object key 是 pageId
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "result", Required = Required.Default)]
        public Dictionary<int, AnswerResultVo> Result { get; set; }
    }
    // 单命题结果
    [JsonObject(MemberSerialization.OptIn)]
    public class AnswerResultVo
    {
        /// <summary>
        /// A missing key reads as false, the same outcome as a page that has no entry in the result
        /// dictionary.
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "correct", Required = Required.Default)]
        public bool Correct { get; set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "questionType", Required = Required.Default)]
        public QuestionType QuestionType { get; set; }

        /// <summary>
        /// Answer key for this page, to compare with UserAnswer below; both reuse the shared
        /// CorrectAnswerVo and UnifiedUserAnswerVo shapes.
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "correctAnswer", Required = Required.Default)]
        public CorrectAnswerVo CorrectAnswer { get; set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "pageId", Required = Required.Default)]
        public int PageId { get; set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "userAnswer", Required = Required.Default)]
        public UnifiedUserAnswerVo UserAnswer { get; set; }
    }
    #endregion
    #region ZMQ - MessageType: 15713
    /// <summary>
    /// One user's answer to one page. It is sent inside UnifiedQuizAnswersInfo and returned inside
    /// AnswerResultVo, with chosen options and typed answers carried in separate lists, either of
    /// which may be null.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class UnifiedUserAnswerVo
    {
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "chosenOptionIndexes", Required = Required.Default)]
        public List<int> ChosenOptionIndexes { get; set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "pageId", Required = Required.Default)]
        public int PageId { get; set; }

        /// <summary>
        /// Omitted from the output only when null; an empty list is still written as an empty JSON
        /// array.
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "userAnswers", Required = Required.Default)]
        public List<string> UserAnswers { get; set; }
    }
    #endregion
    #region ZMQ - MessageType: 15715
    /// <summary>
    /// 上报一个测验的所有答案
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class UnifiedQuizAnswersInfo : IHasId
    {
        /// <summary>
        /// 这个Id是数据库中单题提交结果。
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public int Id { get; set; }

        /// <summary>
        /// XmlIgnore and JsonIgnore keep it out of both XML and JSON, so deserialization never
        /// fills it and the caller must set it.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public int EpisodeId { get; set; }

        /// <summary>
        /// Unlike the camelCase keys elsewhere, this class writes PascalCase keys. Json.NET falls
        /// back to a case-insensitive match when reading, but writing always uses this exact
        /// casing.
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "PageId", Required = Required.Default)]
        public int PageId { get; set; }

        /// <summary>
        /// A false value is still written, because NullValueHandling only governs nulls and no
        /// default-value handling is set.
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "ShowStatistics", Required = Required.Default)]
        public bool ShowStatistics { get; set; }

        /// <summary>
        /// Held as long, matching QuizId in the report types.
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "QuizId", Required = Required.Default)]
        public long QuizId { get; set; }

        /// <summary>
        /// Each element carries its own PageId, separate from the PageId above; nothing in this
        /// class ties the two together.
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "Answers", Required = Required.Default)]
        public List<UnifiedUserAnswerVo> Answers { get; set; }
    }
    #endregion
    #region ZMQ - MessageType: 15719
    /// <summary>
    /// 请求测验的正确率排名 -- 小组
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class UnifiedQuizTeamCorrectRateRankVo
    {
        // 已答测验的用户总数。
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "answeredUserCount", Required = Required.Default)]
        public int AnsweredUserCount { get; set; }

        // 本课全部测验的平均正确率
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "avgCorrectRateInEpisode", Required = Required.Default)]
        public double AvgCorrectRateInEpisode { get; set; }

        // 第一名开始的某些排排名项目
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "leadingItems", Required = Required.Default)]
        public List<UnifiedQuizTeamCorrectRateRankItemVo> LeadingItems { get; set; }

        /// <summary>
        /// The caller's own rank entry, held in its own field next to LeadingItems; it is null when
        /// the key is absent.
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "myItem", Required = Required.Default)]
        public UnifiedQuizTeamCorrectRateRankItemVo MyItem { get; set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "quizId", Required = Required.Default)]
        public long QuizId { get; set; }

        // 小组积分Id
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "scoreRankId", Required = Required.Default)]
        public int ScoreRankId { get; set; }
    }
    /// <summary>
    /// 请求测验的正确率排名中的一个项目 -- 小组
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class UnifiedQuizTeamCorrectRateRankItemVo : TeamRatioRankBase
    {
        // 该组学生的平均正确率
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "avgCorrectRate", Required = Required.Default)]
        public double AvgCorrectRate { get; set; }

        // 正确率积分 = 10 * 该组学生的平均正确率
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "deltaScore", Required = Required.Default)]
        public int DeltaScore { get; set; }

        // 积分
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "score", Required = Required.Default)]
        public double ItemScore { get; set; }

        /// <summary>
        /// Satisfies the base class's int score by returning DeltaScore. Note that the JSON key
        /// "score" fills the double ItemScore, not this property, so reading Score through
        /// TeamRatioRankBase gives the deltaScore value.
        /// </summary>
        public override int Score
        {
            get
            {
                return DeltaScore;
            }
        }

        /// <summary>
        /// Converts the double AvgCorrectRate to the int the base class expects, through the
        /// ToPercentage extension, every time it is read.
        /// </summary>
        public override int Ratio
        {
            get
            {
                return AvgCorrectRate.ToPercentage();
            }
        }
    }
    #endregion
    #region ZMQ - MessageType: 15721
    /// <summary>
    /// One student's standing in a quiz: the quiz header, the student's own ratio, and two rank
    /// lists of the same type under different keys.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class StudentRankList
    {
        /// <summary>
        /// 测验信息
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "quiz", Required = Required.Default)]
        public UnifiedQuizVo Quiz { get; set; }

        /// <summary>
        /// 该学生在此测验上的正确率
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "correctRatio", Required = Required.Default)]
        public double CorrectRatio { get; set; }

        /// <summary>
        /// 所有学生的测验正确率排名和自己的排名。
        /// 正确率相同的学生（平局）共享同一个排名，而后续的学生排名会因为“跳过”相同的排名而调整。
        /// 例如：有4位学生的正确率分别是95%、85%、85%、82%，那么他们的排名将会是：1、2、2、4。
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "correctRateRankList", Required = Required.Default)]
        public CorrectRateRankListVo CorrectRateRankList { get; set; }

        /// <summary>
        /// Same type as CorrectRateRankList above but under its own key, so either one can be null
        /// without the other.
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "accCorrectRateRankForSingleQuestionQuiz", Required = Required.Default)]
        public CorrectRateRankListVo AccCorrectRateRankForSingleQuestionQuiz { get; set; }
    }
    #endregion
    #region ZMQ - MessageType: 15727
    /// <summary>
    /// 题目报告 — 学生端
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class CorrectCountRankVo
    {
        // 测验信息
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "quiz", Required = Required.Default)]
        public UnifiedQuizVo Quiz { get; set; }

        /// <summary>
        /// Leaderboard entries in the order received; each carries its own Ordinal, and nothing in
        /// these classes sorts the list.
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "rank", Required = Required.Default)]
        public List<StudentCorrectCountRankItemVo> Rank { get; set; }

        /// <summary>
        /// The requesting student's own entry, kept in its own field apart from Rank so it can be
        /// read without searching the list.
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "myRank", Required = Required.Default)]
        public StudentCorrectCountRankItemVo MyRank { get; set; }
    }

    // 也就是答对人数排行榜
    [JsonObject(MemberSerialization.OptIn)]
    public class StudentCorrectCountRankItemVo
    {
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "studentId", Required = Required.Default)]
        public int StudentId { get; set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "nickname", Required = Required.Default)]
        public string Nickname { get; set; }

        /// <summary>
        /// Position as sent in the JSON; it is not derived from list position or from CorrectCount.
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "ordinal", Required = Required.Default)]
        public int Ordinal { get; set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "correctCount", Required = Required.Default)]
        public int CorrectCount { get; set; }
    }
    #endregion
    #region ZMQ - MessageType: 15735
    /// <summary>
    /// 题目报告 — 学生端
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class CorrectCountRankStudentReportVo
    {
        /// <summary>
        /// 测验信息
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "quiz", Required = Required.Default)]
        public UnifiedQuizVo Quiz { get; set; }

        /// <summary>
        /// 学生 ID
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "studentId", Required = Required.Default)]
        public int StudentId { get; set; }

        /// <summary>
        /// 该学生在此测验的正确率
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "correctRatio", Required = Required.Default)]
        public double CorrectRatio { get; set; }

        /// <summary>
        /// Same per-page result map as in StudentQuizReportVo, keyed by page id.
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "quizAnswerResult", Required = Required.Default)]
        public QuizAnswerResultVo QuizAnswerResult { get; set; }

        /// <summary>
        /// 该学生在此测验的积分
        ///  步长 + 快速作答的积分。
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "rewardScore", Required = Required.Default)]
        public int RewardScore { get; set; }

        /// <summary>
        /// The nested correct-count leaderboard, which carries its own Quiz header in addition to
        /// the one in this report.
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "rank", Required = Required.Default)]
        public CorrectCountRankVo Rank { get; set; }

        /// <summary>
        /// 参加过的单题次数
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "testedSingleQuestionQuizCount", Required = Required.Default)]
        public int TestedSingleQuestionQuizCount { get; set; }
    }
    #endregion
    #region ZMQ - MessageType: 15743
    /// <summary>
    /// Teacher report with leaderboards: every field of TeacherQuizReportVo appears again under the
    /// same JSON keys, followed by SoonRank and CorrectCountRank. The two classes share no base, so
    /// a field added to one has to be added to the other by hand to keep the reports aligned.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class SoonRankTeacherReportVo
    {
        /// <summary>
        /// 该测验平均正确率
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "averageCorrectRatio", Required = Required.Default)]
        public double AverageCorrectRatio { get; set; }

        /// <summary>
        /// 题目统计
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "questions", Required = Required.Default)]
        public List<QuizQuestionStatVo> Questions { get; set; }

        /// <summary>
        /// 测验信息
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "quiz", Required = Required.Default)]
        public UnifiedQuizVo Quiz { get; set; }

        /// <summary>
        /// 所有学生的测验正确率排名和自己的排名。
        /// 正确率相同的学生（平局）共享同一个排名，而后续的学生排名会因为“跳过”相同的排名而调整。
        /// 例如：有4位学生的正确率分别是 95%、85%、85%、82%，那么他们的排名将会是：1、2、2、4。
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "studentCorrectRateRank", Required = Required.Default)]
        public CorrectRateRankListVo StudentCorrectRateRank { get; set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "studentAccCorrectRateRank", Required = Required.Default)]
        public CorrectRateRankListVo StudentAccCorrectRateRank { get; set; }

        /// <summary>
        /// 参加测验并提交的学生人数
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "submittedStudentCount", Required = Required.Default)]
        public int SubmittedStudentCount { get; set; }

        /// <summary>
        /// 抢答榜
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "soonRank", Required = Required.Default)]
        public SoonRankVo SoonRank { get; set; }

        /// <summary>
        /// 答对人数榜
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "correctCountRank", Required = Required.Default)]
        public TeacherCorrectCountRankVo CorrectCountRank { get; set; }
    }   // SoonRankTeacherReportVo
    /// <summary>
    /// Wraps the list, so the leaderboard arrives as an object holding a rank array rather than as
    /// a bare array.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class SoonRankVo
    {
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "rank", Required = Required.Default)]
        public List<SoonRankItemVo> Rank { get; set; }
    }
    // 也就是抢答榜
    [JsonObject(MemberSerialization.OptIn)]
    public class SoonRankItemVo
    {
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "studentId", Required = Required.Default)]
        public int StudentId { get; set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "nickname", Required = Required.Default)]
        public string Nickname { get; set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "teamId", Required = Required.Default)]
        public int TeamId { get; set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "teamName", Required = Required.Default)]
        public string TeamName { get; set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "ordinal", Required = Required.Default)]
        public int Ordinal { get; set; }

        /// <summary>
        /// Time taken, in whole seconds; FormateRankTime turns it into a minutes-and-seconds label.
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore, PropertyName = "spentSeconds", Required = Required.Default)]
        public int SpentSeconds { get; set; }

        /// <summary>
        /// Builds the label with integer division and remainder: 125 seconds gives 2 and 5, shown
        /// as 02'05"; 3600 gives 60 and 0, shown as 60'00". Minutes are not carried into hours, so
        /// 6000 seconds shows as 100'00".
        /// </summary>
        public string FormateRankTime()
        {
            // D2 pads to at least two digits and never truncates. A negative value makes the
            // remainder negative, for example -5 gives 0 and -5, shown as 00'-05".
            return string.Format("{0:D2}'{1:D2}\"", SpentSeconds / 60, SpentSeconds % 60);
        }
    }
    #endregion
}
