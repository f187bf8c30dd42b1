/*
 * Protobuf-net message contracts for ballot start and end replies, a live stroke header with its
 * point batch, and one team's online count. Each class pairs a private backing field with a
 * ProtoMember property, and the property's tag number and name fix its identity on the wire.
 * Required fields use plain value types and are always written. Optional fields use a nullable
 * backing field, a ...Specified flag and ShouldSerialize/Reset methods, so an unset field is left
 * off the wire and reads back as 0. Every class keeps an extension object, so fields it does not
 * declare are kept through a read and a re-write.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Proto.LectureProto;

namespace Tutor.Foundation.Proto.LectureProto
{
  /// <summary>
  /// Reply with a required result code and three optional values. The code ties none of them to the
  /// result, so a caller must check each ...Specified flag rather than take 0 to mean absent.
  /// </summary>
  [Serializable]
  [ProtoContract(Name = "StartBallotResultProto")]
    public class StartBallotResultProto : IExtensible
    {
        private int _result;
        /// <summary>
        /// Null means the field never arrived or was never set. The public getter hides this by
        /// returning 0, so BallotIdSpecified is the only way to tell an unset id from a real 0.
        /// </summary>
        private long? _ballotId;
        private int? _ballotType;
        private long? _startTime;
        private IExtension extensionObject;
        
        public StartBallotResultProto() {
        }
        
        /// <summary>
        /// Required tag 1 in a plain int, so it is always written, even when it is 0.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
          get { return this._result; }
          set { this._result = value; }
        }
        
        /// <summary>
        /// TwosComplement writes a plain varint, so a negative id takes the full ten bytes on the
        /// wire.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = @"ballot_id", DataFormat = DataFormat.TwosComplement)]
        public long BallotId
        {
          get { return this._ballotId ?? (long) 0; }
          set { this._ballotId = value; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool BallotIdSpecified
        {
          get { return this._ballotId != null; }
          set
          {
            // Only a change of state does anything. Setting true on an unset field stores 0,
            // because BallotId reads 0 while null. Setting false drops the value. Repeating the
            // current state leaves a stored id untouched.
            if (value != (this._ballotId == null))
              return;
            this._ballotId = value ? new long?(this.BallotId) : new long?();
          }
        }
        /// <summary>
        /// protobuf-net finds these private methods by name: ShouldSerializeBallotId skips the tag
        /// while it is unset, and ResetBallotId clears it back to unset.
        /// </summary>
        private bool ShouldSerializeBallotId() { return this.BallotIdSpecified; }
        private void ResetBallotId() { this.BallotIdSpecified = false; }
        
        [ProtoMember(3, IsRequired = false, Name = @"ballot_type", DataFormat = DataFormat.TwosComplement)]
        public int BallotType
        {
          get { return this._ballotType ?? (int) 0; }
          set { this._ballotType = value; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool BallotTypeSpecified
        {
          get { return this._ballotType != null; }
          set
          {
            if (value != (this._ballotType == null))
              return;
            this._ballotType = value ? new int?(this.BallotType) : new int?();
          }
        }
        private bool ShouldSerializeBallotType() { return this.BallotTypeSpecified; }
        private void ResetBallotType() { this.BallotTypeSpecified = false; }
        
        [ProtoMember(4, IsRequired = false, Name = @"start_time", DataFormat = DataFormat.TwosComplement)]
        public long StartTime
        {
          get { return this._startTime ?? (long) 0; }
          set { this._startTime = value; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool StartTimeSpecified
        {
          get { return this._startTime != null; }
          set
          {
            if (value != (this._startTime == null))
              return;
            this._startTime = value ? new long?(this.StartTime) : new long?();
          }
        }
        private bool ShouldSerializeStartTime() { return this.StartTimeSpecified; }
        private void ResetStartTime() { this.StartTimeSpecified = false; }
        /// <summary>
        /// protobuf-net keeps tags this class does not declare in extensionObject. The object is
        /// created lazily, only when createIfMissing is true, so fields from a sender with a larger
        /// contract are written out again on re-serialization.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
          return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

  /// <summary>
  /// Request to close a ballot. The id is required and held in a plain long, so it is always sent,
  /// even when left at 0; the end time is optional and left out until set.
  /// </summary>
  [Serializable]
  [ProtoContract(Name = "EndBallotProto")]
    public class EndBallotProto : IExtensible
    {
        private long _ballotId;
        private long? _endTime;
        private IExtension extensionObject;
        
        public EndBallotProto() {
        }
        
        [ProtoMember(1, IsRequired = true, Name = @"ballot_id", DataFormat = DataFormat.TwosComplement)]
        public long BallotId
        {
          get { return this._ballotId; }
          set { this._ballotId = value; }
        }
        
        [ProtoMember(2, IsRequired = false, Name = @"end_time", DataFormat = DataFormat.TwosComplement)]
        public long EndTime
        {
          get { return this._endTime ?? (long) 0; }
          set { this._endTime = value; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool EndTimeSpecified
        {
          get { return this._endTime != null; }
          set
          {
            if (value != (this._endTime == null))
              return;
            this._endTime = value ? new long?(this.EndTime) : new long?();
          }
        }
        private bool ShouldSerializeEndTime() { return this.EndTimeSpecified; }
        private void ResetEndTime() { this.EndTimeSpecified = false; }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
          return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

  /// <summary>
  /// Reply to the close request. Unlike the request, its ballot id is optional, so a reply with
  /// only a result code reads BallotId as 0 with BallotIdSpecified false.
  /// </summary>
  [Serializable]
  [ProtoContract(Name = "EndBallotResultProto")]
    public class EndBallotResultProto : IExtensible
    {
        private int _result;
        private long? _ballotId;
        private long? _endTime;
        private IExtension extensionObject;
        
        public EndBallotResultProto() {
        }
        
        [ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
          get { return this._result; }
          set { this._result = value; }
        }
        
        [ProtoMember(2, IsRequired = false, Name = @"ballot_id", DataFormat = DataFormat.TwosComplement)]
        public long BallotId
        {
          get { return this._ballotId ?? (long) 0; }
          set { this._ballotId = value; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool BallotIdSpecified
        {
          get { return this._ballotId != null; }
          set
          {
            if (value != (this._ballotId == null))
              return;
            this._ballotId = value ? new long?(this.BallotId) : new long?();
          }
        }
        private bool ShouldSerializeBallotId() { return this.BallotIdSpecified; }
        private void ResetBallotId() { this.BallotIdSpecified = false; }
        
        [ProtoMember(3, IsRequired = false, Name = @"end_time", DataFormat = DataFormat.TwosComplement)]
        public long EndTime
        {
          get { return this._endTime ?? (long) 0; }
          set { this._endTime = value; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool EndTimeSpecified
        {
          get { return this._endTime != null; }
          set
          {
            if (value != (this._endTime == null))
              return;
            this._endTime = value ? new long?(this.EndTime) : new long?();
          }
        }
        private bool ShouldSerializeEndTime() { return this.EndTimeSpecified; }
        private void ResetEndTime() { this.EndTimeSpecified = false; }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
          return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

  /// <summary>
  /// Header of a live stroke. All three fields are required plain ints, so every header carries
  /// page, user and pen colour even when they are 0. PenColor is an int, the type the int overload
  /// of ColorUtil.ToColor accepts.
  /// </summary>
  [Serializable]
  [ProtoContract(Name = "RealTimeStrokeHeaderProto")]
    public class RealTimeStrokeHeaderProto : IExtensible
    {
        private int _currentPageId;
        private int _userId;
        private int _penColor;
        private IExtension extensionObject;
        
        public RealTimeStrokeHeaderProto() {
        }
        
        [ProtoMember(1, IsRequired = true, Name = @"currentPageId", DataFormat = DataFormat.TwosComplement)]
        public int CurrentPageId
        {
          get { return this._currentPageId; }
          set { this._currentPageId = value; }
        }
        
        [ProtoMember(2, IsRequired = true, Name = @"userId", DataFormat = DataFormat.TwosComplement)]
        public int UserId
        {
          get { return this._userId; }
          set { this._userId = value; }
        }
        
        [ProtoMember(3, IsRequired = true, Name = @"penColor", DataFormat = DataFormat.TwosComplement)]
        public int PenColor
        {
          get { return this._penColor; }
          set { this._penColor = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
          return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

  /// <summary>
  /// Carries only points; the page, user and colour are not part of this message.
  /// </summary>
  [Serializable]
  [ProtoContract(Name = "RealTimeStrokeProto")]
    public class RealTimeStrokeProto : IExtensible
    {
        private IExtension extensionObject;
        /// <summary>
        /// Created empty, so a new message, or one read with no points, exposes an empty list
        /// rather than null, and protobuf-net appends incoming points to it. Assigning null through
        /// the setter removes that guarantee.
        /// </summary>
        private List<PointProto> _point = new List<PointProto>();
        
        public RealTimeStrokeProto() {
        }
        
        /// <summary>
        /// Repeated tag 1 in DataFormat.Default, written as nested PointProto messages, one per
        /// point, in list order.
        /// </summary>
        [ProtoMember(1, Name = @"point", DataFormat = DataFormat.Default)]
        public List<PointProto> Point
        {
          get { return this._point; }
          set { this._point = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
          return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

  /// <summary>
  /// Status of one team. The id is always sent, the online count only when set, so a receiver sees
  /// StudentCountOnline as 0 both for a team with nobody online and for an absent count, unless it
  /// checks StudentCountOnlineSpecified.
  /// </summary>
  [Serializable]
  [ProtoContract(Name = "TeamInfoProto")]
    public class TeamInfoProto : IExtensible
    {
        private int _teamId;
        private int? _studentCountOnline;
        private IExtension extensionObject;
        
        public TeamInfoProto() {
        }
        
        [ProtoMember(1, IsRequired = true, Name = @"team_id", DataFormat = DataFormat.TwosComplement)]
        public int TeamId
        {
          get { return this._teamId; }
          set { this._teamId = value; }
        }
        
        [ProtoMember(2, IsRequired = false, Name = @"student_count_online", DataFormat = DataFormat.TwosComplement)]
        public int StudentCountOnline
        {
          get { return this._studentCountOnline ?? (int) 0; }
          set { this._studentCountOnline = value; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool StudentCountOnlineSpecified
        {
          get { return this._studentCountOnline != null; }
          set
          {
            if (value != (this._studentCountOnline == null))
              return;
            this._studentCountOnline = value ? new int?(this.StudentCountOnline) : new int?();
          }
        }
        private bool ShouldSerializeStudentCountOnline() { return this.StudentCountOnlineSpecified; }
        private void ResetStudentCountOnline() { this.StudentCountOnlineSpecified = false; }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
          return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

}
