/*
 * Defines the protobuf-net contracts of a room snapshot: the snapshot message nests room state,
 * keynote, strokes and room configuration, and the room info and room config messages nest further
 * per-feature messages. Optional scalar fields live in nullable backing fields, so a field the
 * sender left out stays null and can be told apart from an explicit false or zero. Each such field
 * has a public property that reads the default when absent, an XxxSpecified property, and private
 * ShouldSerializeXxx and ResetXxx methods found by name. Explicit interface members hand the same
 * backing fields to code that works against the interfaces.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ProtoBuf;
using System.ComponentModel;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Proto.Interface;

namespace Tutor.Foundation.Proto.LargeProto
{
    /// <summary>
    /// Top-level message. Field numbers 1 to 6 below are each member's identity on the wire and
    /// must stay stable for existing senders.
    /// </summary>
    [ProtoContract(Name = @"RoomSnapshotProto")]
    [Serializable]
    public class RoomSnapshotProto : IRoomSnapshotProto, IExtensible
    {
        private RoomInfoProto _roomInfo;
        private KeynoteInfoProto _keynoteInfo;
        /// <summary>
        /// Created empty, so a snapshot without strokes yields an empty list rather than null
        /// unless a caller assigns null. protobuf-net appends the repeated field 3 items into it.
        /// </summary>
        private List<StrokeInfoProto> _strokeInfo = new List<StrokeInfoProto>();
        /// <summary>
        /// Null means the reset field was not in the message or was cleared through ResetSpecified.
        /// The Reset property hides this by reading false.
        /// </summary>
        private bool? _reset;
        /// <summary>
        /// The room config and the student room config are separate optional messages, so either
        /// can be null while the other is set.
        /// </summary>
        private RoomConfigProto _roomConfig;
        private StudentRoomConfigProto _studentRoomConfig;
        private IExtension extensionObject;

        public RoomSnapshotProto()
        {
        }

        /// <summary>
        /// An unset nested message is left out of the output and reads back as null, so callers
        /// check for null before using it.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"roomInfo", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public RoomInfoProto RoomInfo
        {
            get { return _roomInfo; }
            set { _roomInfo = value; }
        }

        [ProtoMember(2, IsRequired = false, Name = @"keynoteInfo", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public KeynoteInfoProto KeynoteInfo
        {
            get { return _keynoteInfo; }
            set { _keynoteInfo = value; }
        }

        [ProtoMember(3, Name = @"strokeInfo", DataFormat = DataFormat.Default)]
        public List<StrokeInfoProto> StrokeInfo
        {
            get { return _strokeInfo; }
            set { _strokeInfo = value; }
        }

        /// <summary>
        /// Worked case: a message without field 4 gives Reset false and ResetSpecified false. A
        /// message carrying reset = false gives Reset false but ResetSpecified true, and only the
        /// second is written back out.
        /// </summary>
        [ProtoMember(4, IsRequired = false, Name = @"reset", DataFormat = DataFormat.Default)]
        public bool Reset
        {
            get { return _reset ?? false; }
            set { _reset = value; }
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool ResetSpecified
        {
            get { return _reset != null; }
            // Acts only when the requested state differs from the current one, because value ==
            // (_reset == null) is true exactly then. Setting true on an unset field stores Reset,
            // which is false at that moment, turning it into an explicit false. Setting false on a
            // set field clears it to null. Repeating the current state changes nothing, so an
            // explicit true is kept.
            set { if (value == (_reset == null)) _reset = value ? Reset : (bool?)null; }
        }

        /// <summary>
        /// Found by name through reflection. The serializer writes field 4 only when this returns
        /// true, and ResetReset returns the field to the unsent state.
        /// </summary>
        private bool ShouldSerializeReset() { return ResetSpecified; }
        private void ResetReset() { ResetSpecified = false; }

        [ProtoMember(5, IsRequired = false, Name = @"roomConfig", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public RoomConfigProto RoomConfig
        {
            get { return _roomConfig; }
            set { _roomConfig = value; }
        }

        [ProtoMember(6, IsRequired = false, Name = @"studentRoomConfig", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public StudentRoomConfigProto StudentRoomConfig
        {
            get { return _studentRoomConfig; }
            set { _studentRoomConfig = value; }
        }

        /// <summary>
        /// With createIfMissing false and no unknown fields read, no store exists yet. When true,
        /// the store is created once and kept in extensionObject.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        /// <summary>
        /// Read-only view for interface callers. It returns the same RoomInfoProto instance, so
        /// changes made through it show on the concrete property.
        /// </summary>
        IRoomInfoProto IRoomSnapshotProto.RoomInfo
        {
            get
            {
                return this.RoomInfo;
            }
        }
    }

    /// <summary>
    /// Room state message: mostly optional nested per-feature messages, plus start and end times
    /// and two teacher media flags kept as nullable scalars.
    /// </summary>
    [ProtoContract(Name = @"RoomInfoProto")]
    [Serializable]
    public class RoomInfoProto : IRoomInfoProto, IExtensible
    {
        private MembershipProto _membership;
        /// <summary>
        /// Empty at construction. Repeated field 2 entries are appended to it when reading.
        /// </summary>
        private List<ExerciseStatisticsProto> _exerciseStatistics = new List<ExerciseStatisticsProto>();
        private long? _startTime;
        private long? _endTime;
        private bool? _teacherCameraAvailable;
        private bool? _teacherVideoSending;
        private StageInfoProto _stageInfo;
        private BallotStatisticsProto _ballotStatistics;
        private AllBanProto _allBan;
        private ExerciseRankProto _exerciseRank;
        private RoomApplyMicStateProto _roomApplyMicState;
        private RoomOnMicStateProto _roomOnMicState;
        private PageStateProto _pageState;
        private SignInStateProto _signInState;
        private TeamScoreStateProto _teamScoreState;
        private KeynoteInfoProto _keynoteInfo;
        private FullAttendanceStateProto _fullAttendanceState;
        private PlayingStateProto _playingState;
        private IExtension extensionObject;

        public RoomInfoProto()
        {
        }

        [ProtoMember(1, IsRequired = false, Name = @"membership", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public MembershipProto Membership
        {
            get { return _membership; }
            set { _membership = value; }
        }

        [ProtoMember(2, Name = @"exercise_statistics", DataFormat = DataFormat.Default)]
        public List<ExerciseStatisticsProto> ExerciseStatistics
        {
            get { return _exerciseStatistics; }
            set { _exerciseStatistics = value; }
        }

        /// <summary>
        /// TwosComplement writes the value as a plain varint, not zigzag, so a negative time takes
        /// ten bytes. The sender must use the same int64 encoding.
        /// </summary>
        [ProtoMember(3, IsRequired = false, Name = @"start_time", DataFormat = DataFormat.TwosComplement)]
        public long StartTime
        {
            // Absent reads 0. Code that must tell a missing start time from time 0 checks
            // StartTimeSpecified.
            get { return _startTime ?? default(long); }
            set { _startTime = value; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool StartTimeSpecified
        {
            get { return _startTime != null; }
            set { if (value == (_startTime == null)) _startTime = value ? StartTime : (long?)null; }
        }
        private bool ShouldSerializeStartTime() { return StartTimeSpecified; }
        /// <summary>
        /// Goes through StartTimeSpecified = false, which sets the backing field to null, so the
        /// next read returns 0 and field 3 is not written.
        /// </summary>
        private void ResetStartTime() { StartTimeSpecified = false; }

        [ProtoMember(4, IsRequired = false, Name = @"end_time", DataFormat = DataFormat.TwosComplement)]
        public long EndTime
        {
            // Same rule as StartTime: absent reads 0, and presence is reported by
            // EndTimeSpecified.
            get { return _endTime ?? default(long); }
            set { _endTime = value; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool EndTimeSpecified
        {
            get { return _endTime != null; }
            set { if (value == (_endTime == null)) _endTime = value ? EndTime : (long?)null; }
        }
        private bool ShouldSerializeEndTime() { return EndTimeSpecified; }
        private void ResetEndTime() { EndTimeSpecified = false; }

        [ProtoMember(5, IsRequired = false, Name = @"teacher_camera_available", DataFormat = DataFormat.Default)]
        public bool TeacherCameraAvailable
        {
            // A missing teacher_camera_available reads false, the same as an explicit false.
            // TeacherCameraAvailableSpecified separates the two.
            get { return _teacherCameraAvailable ?? false; }
            set { _teacherCameraAvailable = value; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool TeacherCameraAvailableSpecified
        {
            get { return _teacherCameraAvailable != null; }
            set { if (value == (_teacherCameraAvailable == null)) _teacherCameraAvailable = value ? TeacherCameraAvailable : (bool?)null; }
        }
        private bool ShouldSerializeTeacherCameraAvailable() { return TeacherCameraAvailableSpecified; }
        private void ResetTeacherCameraAvailable() { TeacherCameraAvailableSpecified = false; }

        [ProtoMember(6, IsRequired = false, Name = @"teacher_video_sending", DataFormat = DataFormat.Default)]
        public bool TeacherVideoSending
        {
            // A missing teacher_video_sending reads false. Only the Specified property shows
            // whether the sender included it.
            get { return _teacherVideoSending ?? false; }
            set { _teacherVideoSending = value; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool TeacherVideoSendingSpecified
        {
            get { return _teacherVideoSending != null; }
            set { if (value == (_teacherVideoSending == null)) _teacherVideoSending = value ? TeacherVideoSending : (bool?)null; }
        }
        private bool ShouldSerializeTeacherVideoSending() { return TeacherVideoSendingSpecified; }
        private void ResetTeacherVideoSending() { TeacherVideoSendingSpecified = false; }

        [ProtoMember(7, IsRequired = false, Name = @"stage_info", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public StageInfoProto StageInfo
        {
            get { return _stageInfo; }
            set { _stageInfo = value; }
        }

        [ProtoMember(8, IsRequired = false, Name = @"ballot_statistics", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public BallotStatisticsProto BallotStatistics
        {
            get { return _ballotStatistics; }
            set { _ballotStatistics = value; }
        }

        [ProtoMember(9, IsRequired = false, Name = @"all_ban", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public AllBanProto AllBan
        {
            get { return _allBan; }
            set { _allBan = value; }
        }

        [ProtoMember(10, IsRequired = false, Name = @"exercise_rank", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public ExerciseRankProto ExerciseRank
        {
            get { return _exerciseRank; }
            set { _exerciseRank = value; }
        }

        [ProtoMember(11, IsRequired = false, Name = @"room_apply_mic_state", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public RoomApplyMicStateProto RoomApplyMicState
        {
            get { return _roomApplyMicState; }
            set { _roomApplyMicState = value; }
        }

        [ProtoMember(12, IsRequired = false, Name = @"room_on_mic_state", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public RoomOnMicStateProto RoomOnMicState
        {
            get { return _roomOnMicState; }
            set { _roomOnMicState = value; }
        }

        [ProtoMember(13, IsRequired = false, Name = @"page_state", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public PageStateProto PageState
        {
            get { return _pageState; }
            set { _pageState = value; }
        }

        [ProtoMember(14, IsRequired = false, Name = @"sign_in_state", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public SignInStateProto SignInState
        {
            get { return _signInState; }
            set { _signInState = value; }
        }

        [ProtoMember(15, IsRequired = false, Name = @"team_score_state", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public TeamScoreStateProto TeamScoreState
        {
            get { return _teamScoreState; }
            set { _teamScoreState = value; }
        }

        /// <summary>
        /// Field 16 is stored apart from the snapshot-level keynoteInfo field 2, so setting one
        /// does not change the other.
        /// </summary>
        [ProtoMember(16, IsRequired = false, Name = @"keynote_info", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public KeynoteInfoProto KeynoteInfo
        {
            get { return _keynoteInfo; }
            set { _keynoteInfo = value; }
        }

        [ProtoMember(17, IsRequired = false, Name = @"full_attendance_state", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public FullAttendanceStateProto FullAttendanceState
        {
            get { return _fullAttendanceState; }
            set { _fullAttendanceState = value; }
        }

        [ProtoMember(18, IsRequired = false, Name = @"playing_state", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public PlayingStateProto PlayingState
        {
            get { return _playingState; }
            set { _playingState = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }


        /// <summary>
        /// The setter casts to MembershipProto: null passes through, and an IMembershipProto of any
        /// other class throws InvalidCastException. The getter returns the backing field, the same
        /// object as Membership.
        /// </summary>
        IMembershipProto IRoomInfoProto.Membership
        {
            get
            {
                return _membership;
            }
            set
            {
                _membership = (MembershipProto)value;
            }
        }
        
        /// <summary>
        /// Same cast rule as Membership, applied to the stage info of field 7.
        /// </summary>
        IStageInfoProto IRoomInfoProto.StageInfo
        {
            get
            {
                return _stageInfo;
            }
            set
            {
                _stageInfo = (StageInfoProto) value;
            }
        }


        /// <summary>
        /// The interface name PageStateProto maps to the PageState property, field 13, through the
        /// shared backing field.
        /// </summary>
        IPageStateProto IRoomInfoProto.PageStateProto
        {
            get
            {
                return _pageState;
            }
            set
            {
                _pageState = (PageStateProto)value;
            }
        }

        /// <summary>
        /// Maps to field 16 of this message, not to the snapshot-level keynote field.
        /// </summary>
        IKeynoteInfoProto IRoomInfoProto.KeynoteInfo
        {
            get
            {
                return _keynoteInfo;
            }
            set
            {
                _keynoteInfo = (KeynoteInfoProto)value;
            }
        }

    }

    /// <summary>
    /// Room configuration. Each member is an optional nested message that reads null when absent.
    /// </summary>
    [ProtoContract(Name = @"RoomConfigProto")]
    [Serializable]
    public class RoomConfigProto : IRoomConfigProto, IExtensible
    {
        private SignInConfigProto _signInConfig;
        private FullAttendanceConfigProto _fullAttendanceConfig;
        private QuizConfigProto _quizConfig;
        private StyleConfigProto _styleConfig;
        private RewardRankConfigProto _rewardRankConfig;
        private SpeakingCardConfigProto _speakingCardConfig;
        private IExtension extensionObject;

        public RoomConfigProto()
        {
        }

        [ProtoMember(1, IsRequired = false, Name = @"signInConfig", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public SignInConfigProto SignInConfig
        {
            get { return _signInConfig; }
            set { _signInConfig = value; }
        }

        [ProtoMember(2, IsRequired = false, Name = @"fullAttendanceConfig", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public FullAttendanceConfigProto FullAttendanceConfig
        {
            get { return _fullAttendanceConfig; }
            set { _fullAttendanceConfig = value; }
        }

        [ProtoMember(3, IsRequired = false, Name = @"quizConfig", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public QuizConfigProto QuizConfig
        {
            get { return _quizConfig; }
            set { _quizConfig = value; }
        }

        [ProtoMember(4, IsRequired = false, Name = @"styleConfig", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public StyleConfigProto StyleConfig
        {
            get { return _styleConfig; }
            set { _styleConfig = value; }
        }

        [ProtoMember(5, IsRequired = false, Name = @"rewardRankConfig", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public RewardRankConfigProto RewardRankConfig
        {
            get { return _rewardRankConfig; }
            set { _rewardRankConfig = value; }
        }

        [ProtoMember(6, IsRequired = false, Name = @"speakingCardConfig", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public SpeakingCardConfigProto SpeakingCardConfig
        {
            get { return _speakingCardConfig; }
            set { _speakingCardConfig = value; }
        }

        /// <summary>
        /// Backing list for the interface-only GlobalWidgetConfig. It carries no ProtoMember, so it
        /// is neither written nor filled when reading.
        /// </summary>
        private System.Collections.Generic.List<WidgetConfigProto> _stubGlobalWidgetConfig;

        /// <summary>
        /// Created empty on the first get and reused afterwards, so items added through the
        /// interface stay in memory for this instance only.
        /// </summary>
        System.Collections.Generic.List<WidgetConfigProto> IRoomConfigProto.GlobalWidgetConfig
        {
            get { return _stubGlobalWidgetConfig ?? (_stubGlobalWidgetConfig = new System.Collections.Generic.List<WidgetConfigProto>()); }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Quiz switches. Each of the four flags reads false when absent, and its Specified property
    /// tells absent apart from an explicit false.
    /// </summary>
    [ProtoContract(Name = @"QuizConfigProto")]
    [Serializable]
    public class QuizConfigProto : IExtensible
    {
        private bool? _closeSingleQuestionQuiz;
        private bool? _rankSupported;
        private bool? _userInspiringOn;
        private bool? _unified;
        private IExtension extensionObject;
        public QuizConfigProto() { }

        [ProtoMember(1, IsRequired = false, Name = "closeSingleQuestionQuiz", DataFormat = DataFormat.Default)]
        public bool CloseSingleQuestionQuiz
        {
            get { return _closeSingleQuestionQuiz ?? false; }
            set { _closeSingleQuestionQuiz = value; }
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool CloseSingleQuestionQuizSpecified
        {
            get { return _closeSingleQuestionQuiz != null; }
            // Same transition rule as ResetSpecified: setting true on an unset flag stores an
            // explicit false, and setting false clears it.
            set { if (value == (_closeSingleQuestionQuiz == null)) _closeSingleQuestionQuiz = value ? CloseSingleQuestionQuiz : (bool?)null; }
        }
        private bool ShouldSerializeCloseSingleQuestionQuiz() { return CloseSingleQuestionQuizSpecified; }
        private void ResetCloseSingleQuestionQuiz() { CloseSingleQuestionQuizSpecified = false; }

        [ProtoMember(2, IsRequired = false, Name = "rankSupported", DataFormat = DataFormat.Default)]
        public bool RankSupported
        {
            get { return _rankSupported ?? false; }
            set { _rankSupported = value; }
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool RankSupportedSpecified
        {
            get { return _rankSupported != null; }
            set { if (value == (_rankSupported == null)) _rankSupported = value ? RankSupported : (bool?)null; }
        }
        private bool ShouldSerializeRankSupported() { return RankSupportedSpecified; }
        private void ResetRankSupported() { RankSupportedSpecified = false; }

        [ProtoMember(3, IsRequired = false, Name = "userInspiringOn", DataFormat = DataFormat.Default)]
        public bool UserInspiringOn
        {
            get { return _userInspiringOn ?? false; }
            set { _userInspiringOn = value; }
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool UserInspiringOnSpecified
        {
            get { return _userInspiringOn != null; }
            set { if (value == (_userInspiringOn == null)) _userInspiringOn = value ? UserInspiringOn : (bool?)null; }
        }
        private bool ShouldSerializeUserInspiringOn() { return UserInspiringOnSpecified; }
        private void ResetUserInspiringOn() { UserInspiringOnSpecified = false; }


        [ProtoMember(4, IsRequired = false, Name = "unified", DataFormat = DataFormat.Default)]
        public bool Unified
        {
            get { return _unified ?? false; }
            set { _unified = value; }
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool UnifiedSpecified
        {
            get { return _unified != null; }
            set { if (value == (_unified == null)) _unified = value ? Unified : (bool?)null; }
        }
        private bool ShouldSerializeUnified() { return UnifiedSpecified; }
        private void ResetUnified() { UnifiedSpecified = false; }

        /// <summary>
        /// Unknown fields in a quiz config are kept here and written out again with the message.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Style switch and version number, both optional scalars with the same presence tracking.
    /// </summary>
    [ProtoContract(Name = @"StyleConfigProto")]
    [Serializable]
    public class StyleConfigProto : IExtensible
    {
        private bool? _open;
        private int? _version;
        private IExtension extensionObject;
        public StyleConfigProto() { }

        [ProtoMember(1, IsRequired = false, Name = "open", DataFormat = DataFormat.Default)]
        public bool Open
        {
            get { return _open ?? false; }
            set { _open = value; }
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool OpenSpecified
        {
            get { return _open != null; }
            set { if (value == (_open == null)) _open = value ? Open : (bool?)null; }
        }
        private bool ShouldSerializeOpen() { return OpenSpecified; }
        private void ResetOpen() { OpenSpecified = false; }

        /// <summary>
        /// An int32 with TwosComplement: a negative version is sign-extended to a ten-byte varint.
        /// Absent reads 0, so VersionSpecified tells a missing version from version 0.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = "version", DataFormat = DataFormat.TwosComplement)]
        public int Version
        {
            get { return _version ?? default(int); }
            set { _version = value; }
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool VersionSpecified
        {
            get { return _version != null; }
            // Marking Version specified while it is unset stores 0 as an explicit value, which
            // ShouldSerializeVersion then lets the serializer write.
            set { if (value == (_version == null)) _version = value ? Version : (int?)null; }
        }
        private bool ShouldSerializeVersion() { return VersionSpecified; }
        private void ResetVersion() { VersionSpecified = false; }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
