/*
 * Maps JSON payloads onto plain C# classes that Newtonsoft.Json reads and writes. The payloads
 * cover teachers, teams and their students, tickets carrying a host and ports, tutorial episodes
 * and their exercises, user accounts and profiles, login requests and per-question answer reports.
 * Most classes use opt-in member serialization, so only members marked with JsonProperty reach the
 * JSON, and each such member names its key explicitly. Classes nest by reference, so one top-level
 * object such as TutorialEpisodeDetailVo or UserInfoVo carries a whole tree of these types. The
 * only behaviour beyond data is the ordering StudentVo defines on its in-memory matching index.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using NLog;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// Teacher record with nested labels, course and grades. NullValueHandling.Ignore drops only
    /// null references such as a missing Nickname or Labels. The int, bool and double members can
    /// never be null, so they are always written; for example, Price is written as 0 and Favorite
    /// as false when they were never set.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class TeacherVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "nickname")]
        public string Nickname { get; set; }

        /// <summary>
        /// Declared as an interface. When reading, Json.NET fills it with a new list it creates.
        /// When writing, whatever enumerable was assigned here is enumerated.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "labels")]
        public IEnumerable<Label> Labels { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "avatar")]
        public string Avatar { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "course")]
        public Course Course { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "grades")]
        public IEnumerable<GradeVo> Grades { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "mentorTeacher")]
        public bool MentorTeacher { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "price")]
        public int Price { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "episodeCount")]
        public int EpisodeCount { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "score")]
        public double Score { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "favorite")]
        public bool Favorite { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "male")]
        public bool Male { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "phone")]
        public string Phone { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "withSellingSerials")]
        public bool WithSellingSerials { get; set; }
    }

    /// <summary>
    /// Id and name pair used for the teacher's Labels collection.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Label
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "name")]
        public string Name { get; set; }
    }

    /// <summary>
    /// Carries no JsonObject attribute, so it uses the default opt-out mode: every public property
    /// is serialized. The attributes here only set key names and null handling. A public property
    /// added later without an attribute would still be written, under its own C# name.
    /// </summary>
    public class Course
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "prefix")]
        public string Prefix { get; set; }
    }

    /// <summary>
    /// Like Course, this class is opt-out, so every public property is serialized. TeacherVo.Grades
    /// uses it, and so does the private Grade member of TutorialEpisodeDetailVo.
    /// </summary>
    public class GradeVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "phase")]
        public string Phase { get; set; }
    }


    /// <summary>
    /// The JSON key "id" lands on TeamId, so code uses the C# name while the payload keeps the
    /// short key.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class TeamVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int TeamId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "legacyName")]
        public string LegacyName { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "shortName")]
        public string ShortName { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "mentor")]
        public MentorInfoVo Mentor { get; set; }
    }

    /// <summary>
    /// Bundles a mentor with the team's students. StudentVo is IComparable, so Array.Sort can order
    /// Students by MatchingIndex. That index is never read from JSON, though, so after
    /// deserialization every student holds -1 until a caller assigns indices.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class TeamMembersDetailVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "mentorInfo")]
        public MentorInfoVo MentorInfo { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "students")]
        public StudentVo[] Students { get; set; }
    }

    /// <summary>
    /// Team summary in which the JSON "id" again maps to TeamId. It also carries the linked lesson
    /// and a student count taken as-is from the payload.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class InnerTeamVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int TeamId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "lessonId")]
        public int LessonId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "lessonName")]
        public string LessonName { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "studentCount")]
        public int StudentCount { get; set; }
    }


    /// <summary>
    /// Ticket payload with a host, three separate port numbers, a signature string and the owning
    /// user. Unset ports are written as 0 rather than omitted, because int members are never null.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class TicketVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "teamId")]
        public int TeamId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "type")]
        public int Type { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "userId")]
        public int UserId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "host")]
        public string Host { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "tcpPort")]
        public int TcpPort { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "rtpPort")]
        public int RtpPort { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "rtcpPort")]
        public int RtcpPort { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "signature")]
        public string Signature { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "user")]
        public UserInfo User { get; set; }
    }

    /// <summary>
    /// Minimal id and nickname pair nested in TicketVo. It is a separate type from UserInfoVo
    /// further down, which carries the full profile.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class UserInfo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "nickname")]
        public string Nickname { get; set; }
    }


    /// <summary>
    /// Extends EpisodeDetailVo with student, room status, the three exercise stages and amendment
    /// flags. Inherited members come from the base class and follow its own attributes.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class TutorialEpisodeDetailVo : EpisodeDetailVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "studentRoomStatus")]
        public json.RoomStatusVO StudentRoomStatus { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "student")]
        public StudentVo Student { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "preClassExercise")]
        public ExerciseMetaVo PreClassExercise { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "inClassExercise")]
        public ExerciseMetaVo InClassExercise { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "postClassExercise")]
        public ExerciseMetaVo PostClassExercise { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "amendable")]
        public bool Amendable { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "amended")]
        public bool Amended { get; set; }

        /// <summary>
        /// The JSON key "EpisodeRequestVo" is not derived from the property name.
        /// PendingEpisodeRequest can be renamed freely, but the key string must keep matching the
        /// payload.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "EpisodeRequestVo")]
        public EpisodeRequestVo PendingEpisodeRequest { get; set; }

        /// <summary>
        /// Json.NET reads and writes non-public properties that carry JsonProperty. So this member
        /// and the private ones below are filled from JSON and emitted again, while only code
        /// inside this class can touch them directly.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName ="ordinal")]
        private int Ordinal { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "totalItemCount")]
        private int TotalItemCount { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName ="serialId")]
        private int SerialId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "prototypeId")]
        private int PrototypeId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "grade")]
        private GradeVo Grade { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "region")]
        private RegionVo Region { get; set; }

        /// <summary>
        /// The key is written in mixed case exactly as given here, independent of the property
        /// name.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "KeypointCatalogVO")]
        private json.KeypointCatalogVO KeypointCatalogVo { get; set; }
    }


    /// <summary>
    /// Student entry that keeps a server-supplied id, nickname and avatar, plus a client-side
    /// MatchingIndex used for sorting.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class StudentVo: IComparable
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "avatarId")]
        public string AvatarId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "nickName")]
        public string NickName { get; set; }

        /// <summary>
        /// Orders students by MatchingIndex in ascending order, so List.Sort or Array.Sort puts
        /// lower indices first. With indices 2 and 5, the student with 2 gets a negative result and
        /// sorts ahead. A null argument returns 1, which places every instance after null. Any
        /// argument that is not a StudentVo throws ArgumentException instead of producing an order.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                return 1;
            }

            StudentVo compareObj = obj as StudentVo;
            if (compareObj != null)
            {
                // Two students both left at the default -1 compare as 0. Because Array.Sort is
                // unstable, students without an index have no guaranteed relative order among
                // themselves.
                return MatchingIndex.CompareTo(compareObj.MatchingIndex);
            }
            else
            {
                throw new ArgumentException("Object is not a StudentVo");
            }
        }

        /// <summary>
        /// Has no JsonProperty, so opt-in serialization excludes it. It is never read from or
        /// written to JSON, and it starts at -1, which sorts before any non-negative index.
        /// </summary>
        public int MatchingIndex { get; set; } = -1;
    }

    /// <summary>
    /// Identifies one exercise sheet for a user. The sheet and exercise ids are long, so they hold
    /// values beyond the int range that the other ids in this file use.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ExerciseMetaVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "userId")]
        public int UserId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "sheetId")]
        public long SheetId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "exerciseId")]
        public long ExerciseId { get; set; }
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "status")]
        public ExerciseMetaStatus Status { get; set; }
    }


    /// <summary>
    /// Has no members under opt-in mode, so it always serializes as an empty object, and any fields
    /// in incoming JSON are skipped.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class EpisodeRequestVo
    {
    }


    /// <summary>
    /// Extends the list item with student and statistics data. All four added members are private,
    /// so their values survive a JSON round trip but are reachable only inside this class.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class TutorialEpisodeListItemVo : json.EpisodeListItemVO
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "student")]
        private StudentVo Student { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "teacherStudentStat")]
        private TeacherStudentStat TeacherStudentStat { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "studentRoomStatus")]
        private json.RoomStatusVO StudentRoomStatus { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "type")]
        private EpisodeRequestType Type { get; set; }
    }

    /// <summary>
    /// Has no members, so Json.NET writes it as an empty object and ignores every incoming field.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class TeacherStudentStat
    {
    }

    /// <summary>
    /// Like the two classes above, it has no mapped members, so the "type" value only round-trips
    /// as an empty object.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class EpisodeRequestType
    {
    }

    /// <summary>
    /// Account record. CreatedTime is copied as a raw long with no conversion to a date here, and
    /// PasswordExist is always written, as false when unset.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class UserAccountVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "email")]
        public string Email { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "phone")]
        public string Phone { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "createdTime")]
        public long CreatedTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "identity")]
        public string Identity { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "passwordExist")]
        public bool PasswordExist { get; set; }
    }

    /// <summary>
    /// Profile that holds three blocks of the same UserPhaseInfoVo type under separate keys. A
    /// block missing from the JSON stays null and is left out again on write.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class UserInfoVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "userId")]
        public int UserId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "nickname")]
        public string Nickname { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "avatarId")]
        public string AvatarId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "phaseId")]
        public int PhaseId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "nicknameUpdatedTime")]
        public long NicknameUpdatedTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "chuzhongInfo")]
        public UserPhaseInfoVo ChuzhongInfo { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "gaozhongInfo")]
        public UserPhaseInfoVo GaozhongInfo { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "xiaoxueInfo")]
        public UserPhaseInfoVo XiaoxueInfo { get; set; }
    }

    /// <summary>
    /// School is an array, so one phase block can list several SchoolVo entries. ExamYear and Major
    /// are plain ints that are written as 0 when unset.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class UserPhaseInfoVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "school")]
        public SchoolVo[] School { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "examYear")]
        public int ExamYear { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "major")]
        public int Major { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "quiz")]
        public QuizVo Quiz { get; set; }
    }

    /// <summary>
    /// School entry with a ParentId and a Height, taken from the payload without validation or
    /// lookup.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class SchoolVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "type")]
        public int Type { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "parentId")]
        public int ParentId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "height")]
        public int Height { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "shortName")]
        public string ShortName { get; set; }
    }

    /// <summary>
    /// ExamDate is kept as the raw string from the payload, and no date parsing happens in this
    /// class.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class QuizVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "examDate")]
        public string ExamDate { get; set; }
    }


    /// <summary>
    /// Login request body. Because null strings are ignored, only the credential fields that were
    /// set appear in the serialized body, rather than being sent as null. Persistent is a bool and
    /// is therefore always written.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class UserLoginVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "email")]
        public string Email { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "phone")]
        public string Phone { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "password")]
        public string Password { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "persistent")]
        public bool Persistent { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "verification")]
        public string Verification { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "token")]
        public string Token { get; set; }
    }

    /// <summary>
    /// Report for one question that combines answer counts, rankings, the current user's result and
    /// a reward score.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class UserSingleQuestionReportVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "questionId")]
        public int QuestionId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "answerCount")]
        public int AnswerCount { get; set; }

        /// <summary>
        /// Json.NET writes dictionary keys as JSON property names, so an entry 3 to 10 goes out as
        /// "3": 10 and parses back to the int key 3. A key in incoming JSON that is not an integer
        /// fails conversion.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "answerStats")]
        public Dictionary<int, int> AnswerStats { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "topNCorrect")]
        public IEnumerable<AnswerRankVo> TopNCorrect { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "userAnswerReport")]
        public UserAnswerReportVo UserAnswerReport { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "answerRank")]
        public AnswerRankVo AnswerRank { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "submittedTimeRank")]
        public SingleQuestionSubmittedTimeRank SubmittedTimeRank { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "correctQuestionCount")]
        public int CorrectQuestionCount { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "testedQuestionCount")]
        public int TestedQuestionCount { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "correctRateRankList")]
        public CorrectRateRankListVo CorrectRateRankList { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "rewardScore")]
        public int RewardScore { get; set; }
    }

    /// <summary>
    /// Items and MyRank share one item type, so the caller's own entry has the same shape as each
    /// row of the list.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class CorrectRateRankListVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "items")]
        public List<CorrectRateRankListItemVo> Items { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "myRank")]
        public CorrectRateRankListItemVo MyRank { get; set; }
    }
}
