#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace Tutor.Foundation.Proto.LargeProto
{

    /// <summary>
    /// Summary of one ballot: required id and type, a repeated list of per-choice statistics, and
    /// optional user count and start time. The contract Name is the message name on the wire, and
    /// the ProtoMember numbers are the field identity; renumbering or reusing a number breaks
    /// compatibility with peers that still use the old layout.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"BallotStatisticsProto")]
    public class BallotStatisticsProto : global::ProtoBuf.IExtensible
    {
        private long _ballotId;
        /// <summary>
        /// ZigZag maps signed values to unsigned before varint encoding, so small negatives stay
        /// short (-1 becomes 1, 1 becomes 2, -2 becomes 3). IsRequired means the value is written
        /// even when it is 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"ballot_id", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public long BallotId
        {
            get { return _ballotId; }
            set { _ballotId = value; }
        }
        private int _ballotType;
        /// <summary>
        /// Kept as a raw int so unknown ballot type values still round-trip; the Type property
        /// below gives the enum view.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"ballot_type", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int BallotType
        {
            get { return _ballotType; }
            set { _ballotType = value; }
        }
        /// <summary>
        /// Starts as an empty list, so a message read without any choice_statistic entries still
        /// exposes a usable, non-null collection.
        /// </summary>
        private global::System.Collections.Generic.List<ChoiceStatisticProto> _choiceStatistic = new global::System.Collections.Generic.List<ChoiceStatisticProto>();
        /// <summary>
        /// Repeated nested message field; each ChoiceStatisticProto is written as its own
        /// length-prefixed entry under tag 3, in list order.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name = @"choice_statistic", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<ChoiceStatisticProto> ChoiceStatistic
        {
            get { return _choiceStatistic; }
            // The setter accepts any list, including null, replacing the one created at
            // construction.
            set { _choiceStatistic = value; }
        }

        /// <summary>
        /// Null means the field was absent on the wire or never set; this is what separates "not
        /// sent" from an explicit 0.
        /// </summary>
        private int? _userCount;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"user_count", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int UserCount
        {
            // Returns 0 when absent, so callers that must tell "unset" from "zero" check
            // UserCountSpecified instead.
            get { return _userCount ?? default(int); }
            set { _userCount = value; }
        }
        /// <summary>
        /// Hidden from XmlSerializer and from property grids; it exists for presence tracking, not
        /// as data.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool UserCountSpecified
        {
            get { return _userCount != null; }
            // Acts only when the requested state differs from the current one. Setting true while
            // null stores this.UserCount, which is 0 at that point, so the field becomes present
            // with value 0. Setting false while it holds 7 clears it to null. Setting true while
            // it already holds 7 leaves 7 untouched.
            set { if (value == (_userCount == null))_userCount = value ? this.UserCount : (int?)null; }
        }
        /// <summary>
        /// protobuf-net finds ShouldSerialize and Reset methods by name, so these private members
        /// are picked up without direct calls; renaming them changes serialization.
        /// </summary>
        private bool ShouldSerializeUserCount() { return UserCountSpecified; }
        private void ResetUserCount() { UserCountSpecified = false; }

        /// <summary>
        /// Optional start time, absent unless set; the unit is not fixed by this contract.
        /// </summary>
        private long? _startTime;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"start_time", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public long StartTime
        {
            get { return _startTime ?? default(long); }
            set { _startTime = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool StartTimeSpecified
        {
            get { return _startTime != null; }
            // Same state-change rule as UserCountSpecified: switching on stores 0, switching off
            // stores null, and repeating the current state changes nothing.
            set { if (value == (_startTime == null))_startTime = value ? this.StartTime : (long?)null; }
        }
        private bool ShouldSerializeStartTime() { return StartTimeSpecified; }
        private void ResetStartTime() { StartTimeSpecified = false; }

        /// <summary>
        /// Holds fields whose tag numbers this class does not declare, so a message from a newer
        /// peer can be re-sent without losing them.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Delegates to protobuf-net's helper, which creates the extension store on first use when
        /// createIfMissing is true and otherwise may return null.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// Plain cast with no range check: a ballot_type value outside the enum's defined members
        /// still yields an enum value, which code switching on Type must handle.
        /// </summary>
        public BallotType Type => (BallotType)this.BallotType;
    }

    /// <summary>
    /// Request to start a ballot: required id and type, optional start time. Unlike the statistics
    /// message, its Type property can also be written.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"StartBallotProto")]
    public class StartBallotProto : global::ProtoBuf.IExtensible
    {
        private long _ballotId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"ballot_id", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public long BallotId
        {
            get { return _ballotId; }
            set { _ballotId = value; }
        }
        private int _ballotType;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"ballot_type", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int BallotType
        {
            get { return _ballotType; }
            set { _ballotType = value; }
        }
        private long? _startTime;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"start_time", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public long StartTime
        {
            get { return _startTime ?? default(long); }
            set { _startTime = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool StartTimeSpecified
        {
            get { return _startTime != null; }
            // Enabling the flag when the time is absent stores 0; disabling clears it so the field
            // is left out on the wire.
            set { if (value == (_startTime == null))_startTime = value ? this.StartTime : (long?)null; }
        }
        private bool ShouldSerializeStartTime() { return StartTimeSpecified; }
        private void ResetStartTime() { StartTimeSpecified = false; }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        public BallotType Type
        {
            get { return (BallotType)this.BallotType; }
            // Stores the enum's underlying int into BallotType, so the enum and int views always
            // read the same value.
            set { this.BallotType = (int)value; }
        }
    }

    /// <summary>
    /// Reply to a start request: a required Result code and optional ballot id, type and start
    /// time. Only Result is guaranteed present, so each optional field should be checked through
    /// its Specified flag before use.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"StartBallotResultProto")]
    public class StartBallotResultProto : global::ProtoBuf.IExtensible
    {
        private int _result;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int Result
        {
            get { return _result; }
            set { _result = value; }
        }

        private long? _ballotId;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"ballot_id", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public long BallotId
        {
            // Reads 0 when the reply carries no ballot id; BallotIdSpecified tells a missing id
            // apart from a real id of 0.
            get { return _ballotId ?? default(long); }
            set { _ballotId = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool BallotIdSpecified
        {
            get { return _ballotId != null; }
            set { if (value == (_ballotId == null))_ballotId = value ? this.BallotId : (long?)null; }
        }
        private bool ShouldSerializeBallotId() { return BallotIdSpecified; }
        private void ResetBallotId() { BallotIdSpecified = false; }

        private int? _ballotType;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"ballot_type", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int BallotType
        {
            // Absent ballot type reads as 0, which the Type property then casts to the enum member
            // with value 0, if any.
            get { return _ballotType ?? default(int); }
            set { _ballotType = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool BallotTypeSpecified
        {
            get { return _ballotType != null; }
            set { if (value == (_ballotType == null))_ballotType = value ? this.BallotType : (int?)null; }
        }
        private bool ShouldSerializeBallotType() { return BallotTypeSpecified; }
        private void ResetBallotType() { BallotTypeSpecified = false; }

        private long? _startTime;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"start_time", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public long StartTime
        {
            get { return _startTime ?? default(long); }
            set { _startTime = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool StartTimeSpecified
        {
            get { return _startTime != null; }
            set { if (value == (_startTime == null))_startTime = value ? this.StartTime : (long?)null; }
        }
        private bool ShouldSerializeStartTime() { return StartTimeSpecified; }
        private void ResetStartTime() { StartTimeSpecified = false; }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// Read-only cast over the optional BallotType, so an absent type and a type of 0 give the
        /// same enum value here.
        /// </summary>
        public BallotType Type => (BallotType)this.BallotType;
    }

    /// <summary>
    /// Request to end a ballot: required ballot id and an optional end time.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"EndBallotProto")]
    public class EndBallotProto : global::ProtoBuf.IExtensible
    {
        private long _ballotId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"ballot_id", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public long BallotId
        {
            get { return _ballotId; }
            set { _ballotId = value; }
        }

        private long? _endTime;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"end_time", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public long EndTime
        {
            get { return _endTime ?? default(long); }
            set { _endTime = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool EndTimeSpecified
        {
            get { return _endTime != null; }
            // Switching presence on stores 0; switching it off clears the end time so it is not
            // serialized.
            set { if (value == (_endTime == null))_endTime = value ? this.EndTime : (long?)null; }
        }
        private bool ShouldSerializeEndTime() { return EndTimeSpecified; }
        private void ResetEndTime() { EndTimeSpecified = false; }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Reply to an end request: required Result with optional ballot id and end time, each read as
    /// 0 when absent.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"EndBallotResultProto")]
    public class EndBallotResultProto : global::ProtoBuf.IExtensible
    {
        private int _result;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int Result
        {
            get { return _result; }
            set { _result = value; }
        }

        private long? _ballotId;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"ballot_id", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public long BallotId
        {
            get { return _ballotId ?? default(long); }
            set { _ballotId = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool BallotIdSpecified
        {
            get { return _ballotId != null; }
            // Same presence rule as the other Specified setters: only a change of state has any
            // effect.
            set { if (value == (_ballotId == null))_ballotId = value ? this.BallotId : (long?)null; }
        }
        private bool ShouldSerializeBallotId() { return BallotIdSpecified; }
        private void ResetBallotId() { BallotIdSpecified = false; }

        private long? _endTime;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"end_time", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public long EndTime
        {
            get { return _endTime ?? default(long); }
            set { _endTime = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool EndTimeSpecified
        {
            get { return _endTime != null; }
            set { if (value == (_endTime == null))_endTime = value ? this.EndTime : (long?)null; }
        }
        private bool ShouldSerializeEndTime() { return EndTimeSpecified; }
        private void ResetEndTime() { EndTimeSpecified = false; }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Header for a real-time stroke: required page id, user id and pen colour, plus an optional
    /// int type. It also implements IRealtimeStrokeHeaderProto, so consumers can take it through
    /// that interface.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RealTimeStrokeHeaderProto")]
    public class RealTimeStrokeHeaderProto : global::ProtoBuf.IExtensible, Tutor.Foundation.Proto.Interface.IRealtimeStrokeHeaderProto
    {
        private int _currentPageId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"currentPageId", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int CurrentPageId
        {
            get { return _currentPageId; }
            set { _currentPageId = value; }
        }
        private int _userId;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"userId", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        private int _penColor;
        /// <summary>
        /// Pen colour travels as a ZigZag int; how it maps to a colour is left to the code that
        /// reads it.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"penColor", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int PenColor
        {
            get { return _penColor; }
            set { _penColor = value; }
        }

        /// <summary>
        /// Optional here, so Type reads 0 both when it is absent and when 0 was sent; TypeSpecified
        /// separates the two.
        /// </summary>
        private int? _type;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int Type
        {
            get { return _type ?? default(int); }
            set { _type = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool TypeSpecified
        {
            get { return _type != null; }
            // Enabling presence while absent stores 0; disabling it drops the field from
            // serialization.
            set { if (value == (_type == null))_type = value ? this.Type : (int?)null; }
        }
        private bool ShouldSerializeType() { return TypeSpecified; }
        private void ResetType() { TypeSpecified = false; }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// The points of a real-time stroke as a repeated PointProto list, exposed through
    /// IRealtimeStrokeProto as well.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RealTimeStrokeProto")]
    public class RealTimeStrokeProto : global::ProtoBuf.IExtensible, Tutor.Foundation.Proto.Interface.IRealtimeStrokeProto
    {
        /// <summary>
        /// Created empty so a stroke with no points deserializes to an empty, non-null list.
        /// </summary>
        private global::System.Collections.Generic.List<Tutor.Foundation.Proto.CommonProto.PointProto> _point = new global::System.Collections.Generic.List<Tutor.Foundation.Proto.CommonProto.PointProto>();
        [global::ProtoBuf.ProtoMember(1, Name = @"point", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Tutor.Foundation.Proto.CommonProto.PointProto> Point
        {
            get { return _point; }
            // Replacing the list with null makes PenPoint throw, since the List constructor
            // rejects a null source.
            set { _point = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        /// <summary>
        /// Builds a new list on every access, copying the point references out of _point. Adding or
        /// removing items in the result does not change the stored points, and each call allocates,
        /// so cache the result inside loops.
        /// </summary>
        public global::System.Collections.Generic.List<Tutor.Foundation.Proto.Interface.IPointProto> PenPoint => new global::System.Collections.Generic.List<Tutor.Foundation.Proto.Interface.IPointProto>(this._point);
    }

    /// <summary>
    /// Team info: a required team id and an optional count of online students.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"TeamInfoProto")]
    public class TeamInfoProto : global::ProtoBuf.IExtensible
    {
        private int _teamId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"team_id", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int TeamId
        {
            get { return _teamId; }
            set { _teamId = value; }
        }

        private int? _studentCountOnline;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"student_count_online", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int StudentCountOnline
        {
            // Reads 0 both when no count was sent and when the count really is 0;
            // StudentCountOnlineSpecified separates the two.
            get { return _studentCountOnline ?? default(int); }
            set { _studentCountOnline = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool StudentCountOnlineSpecified
        {
            get { return _studentCountOnline != null; }
            // Switching presence on when absent records a count of 0; switching it off removes the
            // count from the next serialization.
            set { if (value == (_studentCountOnline == null))_studentCountOnline = value ? this.StudentCountOnline : (int?)null; }
        }
        private bool ShouldSerializeStudentCountOnline() { return StudentCountOnlineSpecified; }
        private void ResetStudentCountOnline() { StudentCountOnlineSpecified = false; }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Message carrying only a required rank id, written with ZigZag encoding even when it is 0.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ExerciseRankProto")]
    public class ExerciseRankProto : global::ProtoBuf.IExtensible
    {
        private long _rankId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"rank_id", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public long RankId
        {
            get { return _rankId; }
            set { _rankId = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Unfold request for an exercise rank, identified only by its required rank id.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"UnfoldExerciseRankProto")]
    public class UnfoldExerciseRankProto : global::ProtoBuf.IExtensible
    {
        private long _rankId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"rank_id", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public long RankId
        {
            get { return _rankId; }
            set { _rankId = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Result of an unfold request: a required Result code and an optional rank id.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"UnfoldExerciseRankResultProto")]
    public class UnfoldExerciseRankResultProto : global::ProtoBuf.IExtensible
    {
        private int _result;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int Result
        {
            get { return _result; }
            set { _result = value; }
        }

        private long? _rankId;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"rank_id", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public long RankId
        {
            // Reads 0 when the result carries no rank id; test RankIdSpecified before treating it
            // as a real id.
            get { return _rankId ?? default(long); }
            set { _rankId = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool RankIdSpecified
        {
            get { return _rankId != null; }
            // Enabling presence while absent stores 0; disabling it clears the id so it is not
            // written.
            set { if (value == (_rankId == null))_rankId = value ? this.RankId : (long?)null; }
        }
        private bool ShouldSerializeRankId() { return RankIdSpecified; }
        private void ResetRankId() { RankIdSpecified = false; }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Fold request for an exercise rank; same single required rank id as the unfold request.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"FoldExerciseRankProto")]
    public class FoldExerciseRankProto : global::ProtoBuf.IExtensible
    {
        private long _rankId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"rank_id", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public long RankId
        {
            get { return _rankId; }
            set { _rankId = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Result of a fold request, same shape as the unfold result: a required Result code and an
    /// optional rank id.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"FoldExerciseRankResultProto")]
    public class FoldExerciseRankResultProto : global::ProtoBuf.IExtensible
    {
        private int _result;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int Result
        {
            get { return _result; }
            set { _result = value; }
        }

        private long? _rankId;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"rank_id", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public long RankId
        {
            // Absent rank id reads as 0, so an id of 0 and a missing id look the same here.
            get { return _rankId ?? default(long); }
            set { _rankId = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool RankIdSpecified
        {
            get { return _rankId != null; }
            // Only a change of presence state has effect: on stores 0 when absent, off stores
            // null.
            set { if (value == (_rankId == null))_rankId = value ? this.RankId : (long?)null; }
        }
        private bool ShouldSerializeRankId() { return RankIdSpecified; }
        private void ResetRankId() { RankIdSpecified = false; }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
