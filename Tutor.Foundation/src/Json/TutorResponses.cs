/*
 * Json.NET data shapes for students, teachers, courses, grades, teams, episode tickets and
 * details, user accounts and login data. Most classes use MemberSerialization.OptIn, so only
 * [JsonProperty] members are read or written. Every mapped member uses NullValueHandling.Ignore.
 * On reading, a JSON null is skipped and the property keeps its default, so "id": null leaves an
 * int at 0. On writing, null references are left out while ints and bools are always written.
 * Several nested types map no members, so their JSON content is discarded.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Tutor.Foundation.Json;

namespace Tutor.Foundation.json
{
    #region Student
    /// <summary>
    /// Student profile; each member maps to a camelCase JSON key with the same spelling as its
    /// name.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class StudentSummaryVO
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }

        /// <summary>
        /// The userType value goes through UserTypeConverter instead of Json.NET's default enum
        /// handling, so that converter decides which wire forms are accepted.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "userType")]
        [JsonConverter(typeof(UserTypeConverter))]
        public UserType UserType { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "identity")]
        public string Identity { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "nickname")]
        public string Nickname { get; set; }

        /// <summary>
        /// Balance is kept as the raw string from the payload, with no numeric parsing here.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "balance")]
        public string Balance { get; set; }

        /// <summary>
        /// school holds one SchoolVO while canonicalSchool holds an array of the same type. The
        /// gaozhong pair below follows the same single-plus-array pattern.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "school")]
        public SchoolVO School { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "canonicalSchool")]
        public SchoolVO[] CanonicalSchool { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "gaozhong")]
        public SchoolVO Gaozhong { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "canonicalGaozhong")]
        public SchoolVO[] CanonicalGaozhong { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "studentPhoneNumber")]
        public string StudentPhoneNumber { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "parentPhoneNumber")]
        public string ParentPhoneNumber { get; set; }

        /// <summary>
        /// Counters read as 0 when the key is missing or null, so 0 cannot tell "none" from "not
        /// sent".
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "unusedCouponCount")]
        public int UnusedCouponCount { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "replaySuccessEpisodeCount")]
        public int ReplaySuccessEpisodeCount { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "studyPhase")]
        public string StudyPhase { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "grade")]
        public GradeVO Grade { get; set; }

        /// <summary>
        /// Missing or null flags read as false.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "inBlackList")]
        public bool InBlackList { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "passwordExist")]
        public bool PasswordExist { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "avatar")]
        public string Avatar { get; set; }
    }
    #endregion

    #region Teacher
    /// <summary>
    /// Teacher entry; labels, course and grades are nested objects that are read through their own
    /// types in this file.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class TeacherVO
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "nickname")]
        public string Nickname { get; set; }

        /// <summary>
        /// Because the property is declared as IEnumerable, Json.NET fills it with a list it
        /// creates itself. A missing key leaves it null rather than empty.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "labels")]
        public IEnumerable<Label> Labels { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "avatar")]
        public string Avatar { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "course")]
        public Course Course { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "grades")]
        public IEnumerable<GradeVO> Grades { get; set; }

        /// <summary>
        /// Price is a plain int, taken as sent with no conversion.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "price")]
        public int Price { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "episodeCount")]
        public int EpisodeCount { get; set; }

        /// <summary>
        /// score is the only floating-point member of this class.
        /// </summary>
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
    /// Id-and-name pair used for the teacher's labels list.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Label
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "name")]
        public string Name { get; set; }
    }
    #endregion

    #region Course

    /// <summary>
    /// Without a JsonObject attribute, Course uses the default opt-out mode, where all public
    /// members are serialized. A property added later without JsonProperty would therefore still be
    /// written, under its C# name.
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

    #endregion

    #region Grade

    /// <summary>
    /// Same opt-out mode as Course. It serves both as the single grade of a student and as an item
    /// of a teacher's grades list.
    /// </summary>
    public class GradeVO
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "phase")]
        public string Phase { get; set; }
    }
    #endregion

    #region Teams
    /// <summary>
    /// The JSON key id is mapped to the C# name TeamId, so code reads TeamId while the wire key
    /// stays "id".
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class TeamVO
    {

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int TeamId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "name")]
        public string Name { get; set; }

    }
    #endregion

    #region Episode ticket

    /// <summary>
    /// Holds a host, TCP, RTP and RTCP port numbers, a signature string, and the nested user along
    /// with its ids.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class TicketVO
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "teamId")]
        public int TeamId { get; set; }

        /// <summary>
        /// type is a plain int; the meaning of its values is not defined in this file.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "type")]
        public int Type { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "userId")]
        public int UserId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "host")]
        public string Host { get; set; }

        /// <summary>
        /// The ports are ints, so an absent or null key leaves 0 rather than a usable port.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "tcpPort")]
        public int TcpPort { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "rtpPort")]
        public int RtpPort { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "rtcpPort")]
        public int RtcpPort { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "signature")]
        public string Signature { get; set; }

        /// <summary>
        /// Only id and nickname of the nested user object are kept; any other keys in it are
        /// ignored.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "user")]
        public UserInfo User { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class UserInfo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "nickname")]
        public string Nickname { get; set; }
    }

    #endregion

    /// <summary>
    /// Episode detail that adds a room status, the student, three exercise slots, amendment flags
    /// and a pending request to the members of EpisodeDetailVO.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class TutorialEpisodeDetailVO : EpisodeDetailVO
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "studentRoomStatus")]
        public RoomStatusVO StudentRoomStatus { get; set; }

        /// <summary>
        /// StudentVO maps no members, so the student object is read into an empty instance and none
        /// of its content is kept. The property is null only when the key is missing or null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "student")]
        public StudentVO Student { get; set; }

        /// <summary>
        /// The pre-, in- and post-class slots all use ExerciseMetaVO, which maps no fields, so only
        /// their presence is recorded.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "preClassExercise")]
        public ExerciseMetaVO PreClassExercise { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "inClassExercise")]
        public ExerciseMetaVO InClassExercise { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "postClassExercise")]
        public ExerciseMetaVO PostClassExercise { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "amendable")]
        public bool Amendable { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "amended")]
        public bool Amended { get; set; }

        /// <summary>
        /// Unlike the camelCase keys around it, this property writes a key spelled exactly
        /// EpisodeRequestVO. On reading, Json.NET falls back to a case-insensitive match, so
        /// episodeRequestVO also matches but pendingEpisodeRequest does not.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "EpisodeRequestVO")]
        public EpisodeRequestVO PendingEpisodeRequest { get; set; }

        
    }

    #region EpisodeDetail 类型支持

    /// <summary>
    /// Empty OptIn types like this one read any JSON object into an instance without data and write
    /// back as {}.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class StudentVO
    {
        
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ExerciseMetaVO
    {
        
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class EpisodeRequestVO
    {
        
    }



    /// <summary>
    /// Its four members have no access modifier and are therefore private. Json.NET still fills
    /// them because they carry JsonProperty, but code outside this class cannot read them.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class TutorialEpisodeListItemVO : EpisodeListItemVO
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "student")]
        StudentVO Student { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "teacherStudentStat")]
        TeacherStudentStat TeacherStudentStat { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "studentRoomStatus")]
        RoomStatusVO StudentRoomStatus { get; set; }

        /// <summary>
        /// EpisodeRequestType is a class, so this type key is read as an object, unlike the int
        /// type fields in TicketVO and SchoolVO.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "type")]
        EpisodeRequestType Type { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class TeacherStudentStat
    {

    }

    [JsonObject(MemberSerialization.OptIn)]
    public class EpisodeRequestType
    {

    }

    #endregion

    #region UserInfo 类型支持

    /// <summary>
    /// Account record; createdTime is kept as a raw long with no conversion to a date.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class UserAccountVO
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
    /// User profile whose three phase-info members all use UserPhaseInfoVO; each one is null when
    /// its key is absent.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class UserInfoVO
    {
        /// <summary>
        /// Here the user's id arrives under userId, not under id as in UserAccountVO.
        /// </summary>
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
        public UserPhaseInfoVO ChuzhongInfo { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "gaozhongInfo")]
        public UserPhaseInfoVO GaozhongInfo { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "xiaoxueInfo")]
        public UserPhaseInfoVO XiaoxueInfo { get; set; }
    }

    /// <summary>
    /// The C# names school and quiz are lowercase, but the JSON keys are fixed by the attributes,
    /// so renaming these properties leaves the wire format unchanged.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class UserPhaseInfoVO
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "school")]
        public SchoolVO[] school { get; set; }

        /// <summary>
        /// examYear and major are ints and read as 0 when missing or null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "examYear")]
        public int ExamYear { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "major")]
        public int Major { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "quiz")]
        public QuizVO quiz { get; set; }
    }

    /// <summary>
    /// School node; parentId and height are stored as given, and no parent lookup happens here.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class SchoolVO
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
    /// examDate stays a string; no date parsing is done.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class QuizVO
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "examDate")]
        public string ExamDate { get; set; }
    }

    #endregion

    /// <summary>
    /// When this object is written, unset strings are left out, so with Email null no email key
    /// appears. Persistent is a bool and is always written, as false unless it is set.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class UserLoginVO
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "email")]
        public string Email { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "phone")]
        public string Phone { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "password")]
        public string Password { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "persistent")]
        public bool Persistent { get; set; }

        /// <summary>
        /// verification and token are plain strings and are written only when non-null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "verification")]
        public string Verification { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "token")]
        public string Token { get; set; }
    }
}
