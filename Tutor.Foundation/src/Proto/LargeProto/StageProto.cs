/*
 * Declares protobuf-net message classes for a sequence of stages: single stage entries, a list of
 * them with current and active indexes, and messages that set, activate or report on a stage by
 * index. It also declares a server notice and a per-choice count. Five classes implement
 * interfaces from the Interface namespace. StageProto and StageInfoProto bridge to theirs through
 * explicit members that convert the enum by number or copy the list. Optional fields pair a
 * nullable backing field with a Specified flag read through ShouldSerialize methods, while
 * required fields are plain values always written. Nothing here checks stage indexes against the
 * list.
 */
namespace Tutor.Foundation.Proto.LargeProto
{
    using global::System;
    using global::System.Collections.Generic;
    using global::ProtoBuf;

    /// <summary>
    /// No constructor is declared, so the implicit public one serves protobuf-net. Four of the five
    /// fields are required, so every encoded stage carries start, end, active flag and type, even
    /// when they are 0, false or UNKNOWN.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StageProto")]
    public class StageProto : global::ProtoBuf.IExtensible, Tutor.Foundation.Proto.Interface.IStageProto
    {
        /// <summary>
        /// StartTime and EndTime are independent raw longs. Nothing here orders them, so an EndTime
        /// earlier than StartTime is stored and sent unchanged.
        /// </summary>
        private long _startTime;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"start_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long StartTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }

        private long _endTime;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"end_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long EndTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }

        private bool _active;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"active", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool Active
        {
            get { return _active; }
            set { _active = value; }
        }

        /// <summary>
        /// A new instance starts at UNKNOWN (0), and because the field is required, that 0 is
        /// written rather than omitted.
        /// </summary>
        private StageType _type;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public StageType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Optional here, unlike the required Ring of UpdateStageProto. Left unset, it reads false
        /// and stays off the wire, and RingSpecified tells a sent false from a missing one.
        /// </summary>
        private bool? _ring;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"ring", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool Ring
        {
            get { return _ring ?? default(bool); }
            set { _ring = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool RingSpecified
        {
            get { return _ring != null; }
            set { if (value == (_ring == null)) _ring = value ? this.Ring : (bool?)null; }
        }
        private bool ShouldSerializeRing() { return RingSpecified; }
        private void ResetRing() { RingSpecified = false; }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// The C# member names drop the underscores of the wire names, e.g. PRECLASS for PRE_CLASS.
        /// Only the Value number is encoded, so renaming a member leaves the bytes unchanged.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name=@"StageType")]
        public enum StageType
        {
            [global::ProtoBuf.ProtoEnum(Name=@"UNKNOWN", Value=0)]
            UNKNOWN = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"PRE_CLASS", Value=1)]
            PRECLASS = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"LESSON", Value=2)]
            LESSON = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"RECESS", Value=3)]
            RECESS = 3,
            [global::ProtoBuf.ProtoEnum(Name=@"QA", Value=4)]
            QA = 4,
            [global::ProtoBuf.ProtoEnum(Name=@"POST_CLASS", Value=5)]
            POSTCLASS = 5
        }
        /// <summary>
        /// Converts by number, not by name: a stored LESSON (2) becomes whatever
        /// Interface.StageType defines as 2. A number with no member there passes through as an
        /// unnamed enum value instead of failing.
        /// </summary>
        Interface.StageType Tutor.Foundation.Proto.Interface.IStageProto.Type => (Tutor.Foundation.Proto.Interface.StageType)_type;
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StageInfoProto")]
    public class StageInfoProto : global::ProtoBuf.IExtensible, Tutor.Foundation.Proto.Interface.IStageInfoProto
    {
        public StageInfoProto() {}
        
        /// <summary>
        /// Starts as an empty list, so Stage is non-null on a new instance. protobuf-net adds
        /// decoded items to the existing list, so deserializing into an instance that already holds
        /// stages appends to them instead of replacing them.
        /// </summary>
        private List<StageProto> _stage = new List<StageProto>();
        /// <summary>
        /// A repeated field has no required form: an empty list writes nothing, and a message
        /// without stages decodes to the empty list created above.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name=@"stage", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<StageProto> Stage
        {
            get { return _stage; }
          set { _stage = value;}
        }

        /// <summary>
        /// CurrentStageIndex and ActiveStageIndex are separate fields, so the current and active
        /// stage may differ. Neither is checked against Stage; for example, index 3 against a
        /// three-stage list is stored as given.
        /// </summary>
        private int _currentStageIndex;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"current_stage_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int CurrentStageIndex
        {
            get { return _currentStageIndex; }
            set { _currentStageIndex = value; }
        }

        private int _activeStageIndex;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"active_stage_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ActiveStageIndex
        {
            get { return _activeStageIndex; }
            set { _activeStageIndex = value; }
        }

        /// <summary>
        /// Required, so a CurrentTime of 0 is still written; it is a raw long with no unit fixed in
        /// this class.
        /// </summary>
        private long _currentTime;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"current_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long CurrentTime
        {
            get { return _currentTime; }
            set { _currentTime = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// Builds a new list on every call. Adding or removing items in the result leaves _stage
        /// unchanged, though both lists share the same StageProto objects. If Stage was set to
        /// null, List's copy constructor throws ArgumentNullException here.
        /// </summary>
        List<Interface.IStageProto> Tutor.Foundation.Proto.Interface.IStageInfoProto.Stage => new List<Interface.IStageProto>(_stage);
    }

    /// <summary>
    /// Both fields are required, so a Ring of false is written explicitly and, unlike
    /// StageProto.Ring, has no absent state.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UpdateStageProto")]
    public class UpdateStageProto : global::ProtoBuf.IExtensible, Tutor.Foundation.Proto.Interface.IUpdateStageProto
    {
        public UpdateStageProto() {}
        
        private int _currentStageIndex;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"current_stage_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int CurrentStageIndex
        {
            get { return _currentStageIndex; }
            set { _currentStageIndex = value; }
        }

        private bool _ring;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"ring", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool Ring
        {
            get { return _ring; }
            set { _ring = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// StageIndex is required and always written; ActiveTime is optional and reads 0 when it was
    /// not sent.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ActiveStageProto")]
    [ProtoLogging("StageIndex")]
    public class ActiveStageProto : global::ProtoBuf.IExtensible, Tutor.Foundation.Proto.Interface.IActiveStageProto
    {
        public ActiveStageProto() {}

        private int _stageIndex;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"stage_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int StageIndex
        {
            get { return _stageIndex; }
            set { _stageIndex = value; }
        }

        private long? _activeTime;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"active_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long ActiveTime
        {
            get { return _activeTime ?? default(long); }
            set { _activeTime = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool ActiveTimeSpecified
        {
            get { return _activeTime != null; }
            // True on an unset time stores 0 so that it gets written; false on a set time clears
            // it to null; any other call keeps the current value.
            set { if (value == (_activeTime== null)) _activeTime = value ? this.ActiveTime : (long?)null; }
        }
        private bool ShouldSerializeActiveTime() { return ActiveTimeSpecified; }
        private void ResetActiveTime() { ActiveTimeSpecified = false; }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Result is required, while StageIndex, which is required in ActiveStageProto, is optional
    /// here.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ActiveStageResultProto")]
    [ProtoLogging("StageIndex", "Result")]
    public class ActiveStageResultProto : global::ProtoBuf.IExtensible, Tutor.Foundation.Proto.Interface.IActiveStageResultProto
    {
        public ActiveStageResultProto() {}
        
        private int _result;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Result
        {
            get { return _result; }
            set { _result = value; }
        }

        /// <summary>
        /// When absent, StageIndex reads 0, the same as the first stage. A message carrying only
        /// Result gives StageIndex 0 with StageIndexSpecified false, so check the flag before
        /// relying on the index.
        /// </summary>
        private int? _stageIndex;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"stage_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int StageIndex
        {
            get { return _stageIndex ?? default(int); }
            set { _stageIndex = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool StageIndexSpecified
        {
            get { return _stageIndex != null; }
            set { if (value == (_stageIndex== null)) _stageIndex = value ? this.StageIndex : (int?)null; }
        }
        private bool ShouldSerializeStageIndex() { return StageIndexSpecified; }
        private void ResetStageIndex() { StageIndexSpecified = false; }

        private long? _activeTime;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"active_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long ActiveTime
        {
            get { return _activeTime ?? default(long); }
            set { _activeTime = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool ActiveTimeSpecified
        {
            get { return _activeTime != null; }
            set { if (value == (_activeTime== null)) _activeTime = value ? this.ActiveTime : (long?)null; }
        }
        private bool ShouldSerializeActiveTime() { return ActiveTimeSpecified; }
        private void ResetActiveTime() { ActiveTimeSpecified = false; }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// All three fields are optional; a message with none set decodes as Type UNKNOWN, an empty
    /// Message and a DestroyRoomWait of 0.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ServerNotifyProto")]
    public class ServerNotifyProto : global::ProtoBuf.IExtensible
    {
        public ServerNotifyProto() {}

        private ServerNotifyType? _type;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ServerNotifyType Type
        {
            // UNKNOWN is 0, so a sent UNKNOWN and a missing type read the same here and differ
            // only in TypeSpecified.
            get { return _type ?? ServerNotifyType.UNKNOWN; }
            set { _type = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool TypeSpecified
        {
            get { return _type != null; }
            set { if (value == (_type == null)) _type = value ? this.Type : (ServerNotifyType?)null; }
        }
        private bool ShouldSerializeType() { return TypeSpecified; }
        private void ResetType() { TypeSpecified = false; }

        private string _message;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"message", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Message
        {
            get { return _message ?? ""; }
            set { _message = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool MessageSpecified
        {
            get { return _message != null; }
            set { if (value == (_message == null)) _message = value ? this.Message : (string)null; }
        }
        private bool ShouldSerializeMessage() { return MessageSpecified; }
        private void ResetMessage() { MessageSpecified = false; }

        /// <summary>
        /// A raw long with no unit fixed in this class. Unset, it reads 0, and
        /// DestroyRoomWaitSpecified separates that from an explicit 0.
        /// </summary>
        private long? _destroyRoomWait;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"destroy_room_wait", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long DestroyRoomWait
        {
            get { return _destroyRoomWait ?? default(long); }
            set { _destroyRoomWait = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool DestroyRoomWaitSpecified
        {
            get { return _destroyRoomWait != null; }
            set { if (value == (_destroyRoomWait == null)) _destroyRoomWait = value ? this.DestroyRoomWait : (long?)null; }
        }
        private bool ShouldSerializeDestroyRoomWait() { return DestroyRoomWaitSpecified; }
        private void ResetDestroyRoomWait() { DestroyRoomWaitSpecified = false; }
        
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// Member names differ in form from the wire names, e.g. DESTROYROOMALERT for
        /// DESTROY_ROOM_ALERT; only the Value number is encoded.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name=@"ServerNotifyType")]
        public enum ServerNotifyType
        {
            [global::ProtoBuf.ProtoEnum(Name=@"UNKNOWN", Value=0)]
            UNKNOWN = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"DESTROY_ROOM_ALERT", Value=1)]
            DESTROYROOMALERT = 1,
            // The older lecture room's matter-pool update (LessonLivePage ignores it).
            [global::ProtoBuf.ProtoEnum(Name=@"UPDATE_MATTERPOOL", Value=2)]
            UpdateMatterpool = 2
        }
    }

    /// <summary>
    /// Both fields are required, so each instance is written with its choice and its count. Unlike
    /// the stage classes above, it implements no Interface type.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ChoiceStatisticProto")]
    public class ChoiceStatisticProto : global::ProtoBuf.IExtensible
    {
        public ChoiceStatisticProto() { }

        /// <summary>
        /// Required, but the getter has no empty-string fallback, so Choice stays null until
        /// assigned, unlike the optional strings elsewhere that read as empty.
        /// </summary>
        private string _choice;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"choice", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Choice
        {
            get { return _choice; }
            set { _choice = value; }
        }

        private int _userCount;
        /// <summary>
        /// Encoded as a plain varint: a count of 100 takes one byte and 300 takes two.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"user_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int UserCount
        {
            get { return _userCount; }
            set { _userCount = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
