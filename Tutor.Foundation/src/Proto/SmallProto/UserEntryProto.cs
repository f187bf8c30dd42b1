/*
 * Defines the protobuf-net message contracts for a room's user entries, mic requests and
 * approvals, class stages and server notices; each class maps numbered fields to wire tags.
 * Required fields use plain backing fields that are written on every encode. Optional scalars use
 * nullable or null-able backing fields, so "never set" differs from "set to the default". Each
 * optional field pairs a getter that falls back to a default with a Specified flag and the
 * ShouldSerialize/Reset methods that protobuf-net finds by name. A few classes add helpers that
 * turn the numeric mic type into a StudentSessionType, expose stage data through interfaces, or
 * format a user name.
 */
using Tutor.Foundation.Proto.Interface;

namespace Tutor.Foundation.Proto.SmallProto {
  #region Messages

  /// <summary>
  /// 基本用户信息
  /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserEntryProto")]
  [global::System.Diagnostics.DebuggerDisplay("UserId = {UserId}, Nickname = {Nickname}")]
  [ProtoLogging("UserId")]
      public class UserEntryProto : global::ProtoBuf.IExtensible
    {

      /// <summary>
      /// Tag 1 is required, so the serializer writes this value even when it is 0. The field
      /// number, not the property name, identifies it on the wire, so renumbering breaks
      /// compatibility with peers.
      /// </summary>
      private int _userId;
      /// <summary>
      /// 用户ID
      /// </summary>
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int UserId
      {
        get { return _userId; }
        set { _userId = value; }
      }

      /// <summary>
      /// Required but a reference type: the getter returns null when nothing was assigned or read,
      /// unlike the optional strings below, which fall back to an empty string.
      /// </summary>
      private string _nickname;
      /// <summary>
      /// 用户昵称
      /// </summary>
      [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"nickname", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string Nickname
      {
        get { return _nickname; }
        set { _nickname = value; }
      }

    /// <summary>
    /// Nullable so the message can tell an absent role from role 0. TwosComplement encodes it as a
    /// plain varint, so a negative value costs ten bytes.
    /// </summary>
    private int? _role;
      /// <summary>
      /// 用户角色
      /// </summary>
      [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"role", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
          public int Role
      {
        // An unset role reads as 0, so code that must detect absence checks RoleSpecified instead.
        get { return _role ?? default(int); }
        set { _role = value; }
      }

      /// <summary>Gets or sets whether the value of the property <see cref="Role"/> is explicitly assigned (used by message types with optional fields).</summary>
      [global::System.Xml.Serialization.XmlIgnore]
      [global::System.ComponentModel.Browsable(false)]
      public bool RoleSpecified { get { return _role != null; } set { if (value == (_role== null)) _role = value ? this.Role : (int?)null; } }
      /// <summary>
      /// protobuf-net finds ShouldSerializeRole and ResetRole by name, and writes the tag only
      /// while RoleSpecified is true. The Specified setter above acts only when it would change
      /// state. Setting it true on an unset role stores the current default (0), which is then
      /// written. Setting it false on a set role clears it. Setting it true when already set, or
      /// false when already unset, changes nothing.
      /// </summary>
      private bool ShouldSerializeRole() { return RoleSpecified; }
      private void ResetRole() { RoleSpecified = false; }


      /// <summary>
      /// Optional string kept null until assigned, so AvatarIdSpecified can report presence;
      /// assigning null through the property clears it again.
      /// </summary>
      private string _avatarId;
      /// <summary>
      /// 用户头像ID
      /// </summary>
      [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name = "avatarId", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string AvatarId
      {
          // Falls back to an empty string, so readers never see null. An empty avatar id that was
          // explicitly assigned or received still counts as specified.
          get { return _avatarId ?? ""; }
          set { _avatarId = value; }
      }

      /// <summary>Gets or sets whether the value of the property <see cref="AvatarId"/> is explicitly assigned (used by message types with optional fields).</summary>
      [global::System.Xml.Serialization.XmlIgnore]
      [global::System.ComponentModel.Browsable(false)]
      public bool AvatarIdSpecified { get { return _avatarId != null; } set { if (value == (_avatarId == null)) _avatarId = value ? this.AvatarId : (string)null; } }
      /// <summary>
      /// Same presence rule as Role: setting AvatarIdSpecified true on an unset field stores "", so
      /// an empty string is then serialized.
      /// </summary>
      private bool ShouldSerializeAvatarId() { return AvatarIdSpecified; }
      private void ResetAvatarId() { AvatarIdSpecified = false; }


      /// <summary>
      /// Three states: null (not sent), false and true. The CameraAvailable getter collapses the
      /// first two into false.
      /// </summary>
      private bool? _cameraAvailable;
      /// <summary>
      /// 是否有摄像头
      /// </summary>
      [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name = "cameraAvailable", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public bool CameraAvailable
      {
          get { return _cameraAvailable ?? default(bool); }
          set { _cameraAvailable = value; }
      }

      /// <summary>Gets or sets whether the value of the property <see cref="CameraAvailable"/> is explicitly assigned (used by message types with optional fields).</summary>
      [global::System.Xml.Serialization.XmlIgnore]
      [global::System.ComponentModel.Browsable(false)]
      public bool CameraAvailableSpecified { get { return _cameraAvailable != null; } set { if (value == (_cameraAvailable== null)) _cameraAvailable = value ? this.CameraAvailable : (bool?)null; } }
      private bool ShouldSerializeCameraAvailable() { return CameraAvailableSpecified; }
      private void ResetCameraAvailable() { CameraAvailableSpecified = false; }


      /// <summary>
      /// Holds fields read from the wire that this contract does not declare, so a decode followed
      /// by a re-encode keeps them. The explicit IExtensible method lets
      /// Extensible.GetExtensionObject create this object lazily, and only when createIfMissing is
      /// true.
      /// </summary>
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

      /// <summary>
      /// Passes the nickname and the decimal text of the user id to
      /// ProtoFormatExtensions.FormatUserName. Nickname goes through as-is and is null if it was
      /// never assigned or decoded; user id 0 is passed as "0".
      /// </summary>
      public string FormatedUserName()
      {
          return Tutor.Foundation.Proto.Extension.ProtoFormatExtensions.FormatUserName(Nickname, UserId.ToString());
      }
    }

  /// <summary>
  /// 请求上麦
  /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"HandsUpProto")]
  [ProtoLogging()]
      public class HandsUpProto : global::ProtoBuf.IExtensible
    {
      /// <summary>
      /// Has no fields, so an encoded instance holds only whatever unknown fields the extension
      /// object kept from an earlier read.
      /// </summary>
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

  /// <summary>
  /// 取消请求上麦
  /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CancelHandsUpProto")]
  [ProtoLogging()]
      public class CancelHandsUpProto : global::ProtoBuf.IExtensible
    {
      /// <summary>
      /// Field-less like HandsUpProto; only the extension object is stored.
      /// </summary>
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

  /// <summary>
  /// 房间当前连麦状态
  /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RoomMicStateProto")]
      public class RoomMicStateProto : global::ProtoBuf.IExtensible
    {

      /// <summary>
      /// Optional flag. AllowOnMic reads false both when the sender sent false and when the tag was
      /// absent, so use AllowOnMicSpecified to tell these apart.
      /// </summary>
      private bool? _allowOnMic;
      /// <summary>
      /// 是否可以上麦
      /// </summary>
      [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name = "allowOnMic", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public bool AllowOnMic
      {
          get { return _allowOnMic ?? default(bool); }
          set { _allowOnMic = value; }
      }

      /// <summary>Gets or sets whether the value of the property <see cref="AllowOnMic"/> is explicitly assigned (used by message types with optional fields).</summary>
      [global::System.Xml.Serialization.XmlIgnore]
      [global::System.ComponentModel.Browsable(false)]
      public bool AllowOnMicSpecified { get { return _allowOnMic != null; } set { if (value == (_allowOnMic== null)) _allowOnMic = value ? this.AllowOnMic : (bool?)null; } }
      private bool ShouldSerializeAllowOnMic() { return AllowOnMicSpecified; }
      private void ResetAllowOnMic() { AllowOnMicSpecified = false; }


      /// <summary>
      /// Repeated tag 2 starts as an empty list, so deserialization appends entries into it and
      /// readers can iterate without a null check. Assigning null through the setter removes that
      /// guarantee.
      /// </summary>
      private global::System.Collections.Generic.List<UserEntryProto> _onMicUser = new global::System.Collections.Generic.List<UserEntryProto>();
      /// <summary>
      /// 上麦用户
      /// </summary>
      [global::ProtoBuf.ProtoMemberAttribute(2, Name = "onMicUser", DataFormat =  global::ProtoBuf.DataFormat.Default)]
      public System.Collections.Generic.List<UserEntryProto> OnMicUser
      {
        get { return _onMicUser; }
        set { _onMicUser = value; }
      }

      /// <summary>
      /// Numeric mic type, absent by default. SessionType below treats 2 as video and any other
      /// value as audio, including the 0 returned when the field is absent.
      /// </summary>
      private int? _micType;
      /// <summary>
      /// 连麦类型
      /// </summary>
      [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name = "micType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
          public int MicType
      {
        get { return _micType ?? default(int); }
        set { _micType = value; }
      }

      /// <summary>Gets or sets whether the value of the property <see cref="MicType"/> is explicitly assigned (used by message types with optional fields).</summary>
      [global::System.Xml.Serialization.XmlIgnore]
      [global::System.ComponentModel.Browsable(false)]
      public bool MicTypeSpecified { get { return _micType != null; } set { if (value == (_micType== null)) _micType = value ? this.MicType : (int?)null; } }
      /// <summary>
      /// Same ShouldSerialize/Reset pairing as the other optional fields: MicType is written only
      /// while MicTypeSpecified is true.
      /// </summary>
      private bool ShouldSerializeMicType() { return MicTypeSpecified; }
      private void ResetMicType() { MicTypeSpecified = false; }

      /// <summary>
      /// Unknown-field storage, as in UserEntryProto.
      /// </summary>
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

      /// <summary>
      /// Read-only and without a ProtoMember attribute, so it is worked out on each access and
      /// never serialized. Example: MicType 2 gives Video, while MicType 1, MicType 3 or an unset
      /// field (read as 0) gives Audio.
      /// </summary>
      public StudentSessionType SessionType
      {
          get {
              if (MicType == 2)
                  return StudentSessionType.Video;
              return StudentSessionType.Audio;
          }
      }
    }

  /// <summary>
  /// 批准上麦
  /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ApproveMicProto")]
  [ProtoLogging("TargetUserId")]
      public class ApproveMicProto : global::ProtoBuf.IExtensible
    {

      /// <summary>
      /// Optional target id. An unset field reads as 0, so code must check TargetUserIdSpecified to
      /// tell "no target" from user 0.
      /// </summary>
      private int? _targetUserId;
      /// <summary>
      /// 上麦UserId
      /// </summary>
      [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name = "targetUserId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
          public int TargetUserId
      {
        get { return _targetUserId ?? default(int); }
        set { _targetUserId = value; }
      }

      /// <summary>Gets or sets whether the value of the property <see cref="TargetUserId"/> is explicitly assigned (used by message types with optional fields).</summary>
      [global::System.Xml.Serialization.XmlIgnore]
      [global::System.ComponentModel.Browsable(false)]
      public bool TargetUserIdSpecified { get { return _targetUserId != null; } set { if (value == (_targetUserId== null)) _targetUserId = value ? this.TargetUserId : (int?)null; } }
      private bool ShouldSerializeTargetUserId() { return TargetUserIdSpecified; }
      private void ResetTargetUserId() { TargetUserIdSpecified = false; }


      /// <summary>
      /// Same tag name as RoomMicStateProto.MicType, but numbered 2 here, because each message
      /// numbers its own tags.
      /// </summary>
      private int? _micType;
      /// <summary>
      /// 连麦类型
      /// </summary>
      [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name = "micType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
          public int MicType
      {
        get { return _micType ?? default(int); }
        set { _micType = value; }
      }

      /// <summary>Gets or sets whether the value of the property <see cref="MicType"/> is explicitly assigned (used by message types with optional fields).</summary>
      [global::System.Xml.Serialization.XmlIgnore]
      [global::System.ComponentModel.Browsable(false)]
      public bool MicTypeSpecified { get { return _micType != null; } set { if (value == (_micType== null)) _micType = value ? this.MicType : (int?)null; } }
      /// <summary>
      /// The mic type is written only while MicTypeSpecified is true. Assigning SessionType below
      /// always makes it true.
      /// </summary>
      private bool ShouldSerializeMicType() { return MicTypeSpecified; }
      private void ResetMicType() { MicTypeSpecified = false; }

      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

      /// <summary>
      /// Unlike the read-only RoomMicStateProto.SessionType, this property can be set. It is not
      /// serialized itself; it carries its value through MicType.
      /// </summary>
      public StudentSessionType SessionType
      {
          get
          {
              // Only 2 maps to Video. Every other MicType reads back as Audio, including the 0 of
              // an unset field.
              if (MicType == 2)
                  return StudentSessionType.Video;
              return StudentSessionType.Audio;
          }
          // Video writes 2 and any other value writes 1. Example: setting Audio on a fresh message
          // stores 1 and turns MicTypeSpecified true, and the getter then returns Audio. A fresh
          // message that was never set also reads Audio, but it sends no micType tag.
          set
          {
              if (value == StudentSessionType.Video)
                  MicType = 2;
              else
                  MicType = 1;
          }
      }
        }

  /// <summary>
  /// 下麦
  /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RemoveMicProto")]
  [ProtoLogging("TargetUserId")]
      public class RemoveMicProto : global::ProtoBuf.IExtensible
    {

      /// <summary>
      /// Same shape as ApproveMicProto.TargetUserId: optional, and read as 0 when absent.
      /// </summary>
      private int? _targetUserId;
      /// <summary>
      /// 下麦UserId
      /// </summary>
      [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name = "targetUserId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
          public int TargetUserId
      {
        get { return _targetUserId ?? default(int); }
        set { _targetUserId = value; }
      }

      /// <summary>Gets or sets whether the value of the property <see cref="TargetUserId"/> is explicitly assigned (used by message types with optional fields).</summary>
      [global::System.Xml.Serialization.XmlIgnore]
      [global::System.ComponentModel.Browsable(false)]
      public bool TargetUserIdSpecified { get { return _targetUserId != null; } set { if (value == (_targetUserId== null)) _targetUserId = value ? this.TargetUserId : (int?)null; } }
      /// <summary>
      /// The target id goes on the wire only when it was assigned, or when the Specified flag was
      /// set true.
      /// </summary>
      private bool ShouldSerializeTargetUserId() { return TargetUserIdSpecified; }
      private void ResetTargetUserId() { TargetUserIdSpecified = false; }

      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

  /// <summary>
  /// 取消所有连麦操作
  /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CancelAllMicProto")]
  [ProtoLogging()]
      public class CancelAllMicProto : global::ProtoBuf.IExtensible
    {
      /// <summary>
      /// Field-less command; only the extension object is stored.
      /// </summary>
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

  /// <summary>
  /// 阶段信息
  /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StageProto")]
      public class StageProto : global::ProtoBuf.IExtensible, IStageProto
    {

      /// <summary>
      /// Required, so it is written on every encode even when it is 0. The class attaches no unit
      /// to the value and does not compare it with EndTime.
      /// </summary>
      private long _startTime;
      /// <summary>
      /// 阶段开始时间
      /// </summary>
      [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name = "start_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public long StartTime
      {
        get { return _startTime; }
        set { _startTime = value; }
      }

      /// <summary>
      /// Required like StartTime. Nothing here checks that it is not earlier than StartTime.
      /// </summary>
      private long _endTime;
      /// <summary>
      /// 阶段结束时间
      /// </summary>
      [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = true, Name = "end_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public long EndTime
      {
        get { return _endTime; }
        set { _endTime = value; }
      }

      /// <summary>
      /// Required bool, so false is sent explicitly rather than left out.
      /// </summary>
      private bool _active;
      /// <summary>
      /// 阶段结束时是否有激活态
      /// </summary>
      [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = true, Name = "active", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public bool Active
      {
        get { return _active; }
        set { _active = value; }
      }

      /// <summary>
      /// Typed with the nested StageType enum below, not the interface enum of the same name;
      /// protobuf-net writes its numeric value.
      /// </summary>
      private StageType _type;
      /// <summary>
      /// 阶段类型
      /// </summary>
      [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = true, Name = "type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public StageType Type
      {
        get { return _type; }
        set { _type = value; }
      }

    /// <summary>
    /// Optional, unlike the required ring flag in UpdateStageProto; an unset ring reads as false.
    /// </summary>
    private bool? _ring;
      [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name = "ring", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public bool Ring
      {
          get { return _ring ?? default(bool); }
          set { _ring = value; }
      }

      /// <summary>Gets or sets whether the value of the property <see cref="Ring"/> is explicitly assigned (used by message types with optional fields).</summary>
      [global::System.Xml.Serialization.XmlIgnore]
      [global::System.ComponentModel.Browsable(false)]
      public bool RingSpecified { get { return _ring != null; } set { if (value == (_ring== null)) _ring = value ? this.Ring : (bool?)null; } }
      /// <summary>
      /// Ring is written only while RingSpecified is true. Setting that flag true on an unset field
      /// sends false.
      /// </summary>
      private bool ShouldSerializeRing() { return RingSpecified; }
      private void ResetRing() { RingSpecified = false; }

      /// <summary>
      /// Unknown-field storage, as in the other messages.
      /// </summary>
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    #region Implementation of IStageProto

      /// <summary>
      /// Explicit interface member, reached only through an IStageProto reference. The cast
      /// converts by underlying number, so nested LESSON (2) becomes whichever Interface.StageType
      /// member has the value 2. Adding or renumbering a member here without matching the interface
      /// enum changes what interface consumers receive.
      /// </summary>
      Tutor.Foundation.Proto.Interface.StageType IStageProto.Type
      {
          get { return (Tutor.Foundation.Proto.Interface.StageType)_type; }
      }
    #endregion

    /// <summary>
    /// Nested inside StageProto, so within this class the bare name StageType resolves to this
    /// enum. Each ProtoEnum Name keeps the schema's underscore spelling (PRE_CLASS), while the C#
    /// member drops it (PRECLASS).
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"StageType")]
      public enum StageType
      {
            
        /// <summary>
        /// 0 is both UNKNOWN and the default of the backing field, so a StageProto whose Type was
        /// never set reports UNKNOWN.
        /// </summary>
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
  
    }

  /// <summary>
  /// 所有阶段信息
  /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StageInfoProto")]
      public class StageInfoProto : global::ProtoBuf.IExtensible, IStageInfoProto
    {
 
      /// <summary>
      /// Repeated tag 1, initialized empty so decoded stages are appended and readers can iterate
      /// without a null check.
      /// </summary>
      private global::System.Collections.Generic.List<StageProto> _stage = new global::System.Collections.Generic.List<StageProto>();
      [global::ProtoBuf.ProtoMemberAttribute(1, Name = "stage", DataFormat =  global::ProtoBuf.DataFormat.Default)]
    public System.Collections.Generic.List<StageProto> Stage
      {
        get { return _stage; }
        set { _stage = value; }
      }

      /// <summary>
      /// Required index. Nothing here ties it to Stage.Count, so a value past the end of Stage is
      /// stored and sent unchanged.
      /// </summary>
      private int _currentStageIndex;
      /// <summary>
      /// 当前指示的阶段
      /// </summary>
      [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = true, Name = "current_stage_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int CurrentStageIndex
      {
        get { return _currentStageIndex; }
        set { _currentStageIndex = value; }
      }

      /// <summary>
      /// Kept apart from CurrentStageIndex, so the two indexes can differ. Neither is checked
      /// against Stage.
      /// </summary>
      private int _activeStageIndex;
      /// <summary>
      /// 当前主动开启的阶段
      /// </summary>
      [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = true, Name = "active_stage_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int ActiveStageIndex
      {
        get { return _activeStageIndex; }
        set { _activeStageIndex = value; }
      }

      /// <summary>
      /// Required long, written on every encode even when it is 0.
      /// </summary>
      private long _currentTime;
      /// <summary>
      /// 当前时间
      /// </summary>
      [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = true, Name = "current_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public long CurrentTime
      {
        get { return _currentTime; }
        set { _currentTime = value; }
      }

      /// <summary>
      /// Unknown-field storage.
      /// </summary>
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    #region Implementation of IStageInfoProto

      /// <summary>
      /// Builds a new List&lt;IStageProto&gt; from _stage on every call. Adding or removing items
      /// through the interface therefore leaves this message's Stage unchanged. The StageProto
      /// objects inside are shared, though, so edits to them show in both. If the public setter
      /// assigned null to Stage, the List constructor throws ArgumentNullException here.
      /// </summary>
      System.Collections.Generic.List<Tutor.Foundation.Proto.Interface.IStageProto> IStageInfoProto.Stage
      {
          get { return new global::System.Collections.Generic.List<Tutor.Foundation.Proto.Interface.IStageProto>(_stage); }
      }
    #endregion
    }

  /// <summary>
  /// 更新阶段协议
  /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UpdateStageProto")]
      public class UpdateStageProto : global::ProtoBuf.IExtensible, IUpdateStageProto
    {
      /// <summary>
      /// Required stage index, sent on every encode. As in StageInfoProto, it is not checked
      /// against any stage list.
      /// </summary>
      private int _currentStageIndex;
      /// <summary>
      /// 当前阶段
      /// </summary>
      [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name = "current_stage_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int CurrentStageIndex
      {
      get { return _currentStageIndex; }
      set { _currentStageIndex = value; }
      }

      /// <summary>
      /// Required here, so false is always written. StageProto.Ring, by contrast, is optional and
      /// can be absent.
      /// </summary>
      private bool _ring;
      /// <summary>
      /// 是否振铃
      /// </summary>
      [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = true, Name = "ring", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public bool Ring
      {
        get { return _ring; }
        set { _ring = value; }
      }

      /// <summary>
      /// Unknown-field storage.
      /// </summary>
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    /// <summary>
  /// 视频活跃时间
  /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ActiveStageProto")]
  [ProtoLogging("StageIndex")]
      public class ActiveStageProto : global::ProtoBuf.IExtensible, IActiveStageProto
    {
      /// <summary>
      /// Required index; ActiveTime is this message's only optional field.
      /// </summary>
      private int _stageIndex;
      /// <summary>
      /// 阶段
      /// </summary>
      [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name = "stage_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int StageIndex
      {
        get { return _stageIndex; }
        set { _stageIndex = value; }
      }

      /// <summary>
      /// Optional and read as 0 when unset, so ActiveTimeSpecified is what separates an absent time
      /// from time 0.
      /// </summary>
      private long? _activeTime;
      /// <summary>
      /// 活跃时间
      /// </summary>
      [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name = "active_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
          public long ActiveTime
      {
        get { return _activeTime ?? default(long); }
        set { _activeTime = value; }
      }

      /// <summary>Gets or sets whether the value of the property <see cref="ActiveTime"/> is explicitly assigned (used by message types with optional fields).</summary>
      [global::System.Xml.Serialization.XmlIgnore]
      [global::System.ComponentModel.Browsable(false)]
      public bool ActiveTimeSpecified { get { return _activeTime != null; } set { if (value == (_activeTime== null)) _activeTime = value ? this.ActiveTime : (long?)null; } }
      /// <summary>
      /// Written only while ActiveTimeSpecified is true.
      /// </summary>
      private bool ShouldSerializeActiveTime() { return ActiveTimeSpecified; }
      private void ResetActiveTime() { ActiveTimeSpecified = false; }

      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    
    }

  /// <summary>
  /// 视频活跃结果
  /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ActiveStageResultProto")]
  [ProtoLogging("StageIndex", "Result")]  
      public class ActiveStageResultProto : global::ProtoBuf.IExtensible, IActiveStageResultProto
    {
      /// <summary>
      /// Required result code, written on every encode. The class gives no meaning to its values.
      /// </summary>
      private int _result;
      /// <summary>
      /// 结果
      /// </summary>
      [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name = "result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int Result
      {
        get { return _result; }
        set { _result = value; }
      }

      /// <summary>
      /// Optional in this message, though required in ActiveStageProto. An absent index reads as 0,
      /// which cannot be told apart from a real index 0 without StageIndexSpecified.
      /// </summary>
      private int? _stageIndex;
      [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name = "stage_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int StageIndex
      {
          get { return _stageIndex ?? default(int); }
          set { _stageIndex = value; }
      }

      /// <summary>Gets or sets whether the value of the property <see cref="StageIndex"/> is explicitly assigned (used by message types with optional fields).</summary>
      [global::System.Xml.Serialization.XmlIgnore]
      [global::System.ComponentModel.Browsable(false)]
      public bool StageIndexSpecified { get { return _stageIndex != null; } set { if (value == (_stageIndex== null)) _stageIndex = value ? this.StageIndex : (int?)null; } }
      private bool ShouldSerializeStageIndex() { return StageIndexSpecified; }
      private void ResetStageIndex() { StageIndexSpecified = false; }


      /// <summary>
      /// Optional, handled the same way as ActiveStageProto.ActiveTime, but numbered tag 3 here.
      /// </summary>
      private long? _activeTime;
      /// <summary>
      /// 活跃时间
      /// </summary>
      [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name = "active_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
          public long ActiveTime
      {
        get { return _activeTime ?? default(long); }
        set { _activeTime = value; }
      }

      /// <summary>Gets or sets whether the value of the property <see cref="ActiveTime"/> is explicitly assigned (used by message types with optional fields).</summary>
      [global::System.Xml.Serialization.XmlIgnore]
      [global::System.ComponentModel.Browsable(false)]
      public bool ActiveTimeSpecified { get { return _activeTime != null; } set { if (value == (_activeTime== null)) _activeTime = value ? this.ActiveTime : (long?)null; } }
      private bool ShouldSerializeActiveTime() { return ActiveTimeSpecified; }
      private void ResetActiveTime() { ActiveTimeSpecified = false; }

      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      
    }

  /// <summary>
  /// 服务器通知
  /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ServerNotifyProto")]
      public class ServerNotifyProto : global::ProtoBuf.IExtensible
    {

      /// <summary>
      /// Nullable enum so absence is kept. The Type getter returns UNKNOWN (0) when the tag is
      /// absent, the same value an explicitly sent UNKNOWN gives.
      /// </summary>
      private ServerNotifyType? _type;
      [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name = "type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public ServerNotifyType Type
      {
          get { return _type ?? ServerNotifyType.UNKNOWN; }
          set { _type = value; }
      }

      /// <summary>Gets or sets whether the value of the property <see cref="Type"/> is explicitly assigned (used by message types with optional fields).</summary>
      [global::System.Xml.Serialization.XmlIgnore]
      [global::System.ComponentModel.Browsable(false)]
      public bool TypeSpecified { get { return _type != null; } set { if (value == (_type== null)) _type = value ? this.Type : (ServerNotifyType?)null; } }
      /// <summary>
      /// The notification type is written only while TypeSpecified is true. Setting that flag true
      /// on an unset field sends UNKNOWN.
      /// </summary>
      private bool ShouldSerializeType() { return TypeSpecified; }
      private void ResetType() { TypeSpecified = false; }

      /// <summary>
      /// Optional text. The getter returns "" when it is absent, so MessageSpecified is the only
      /// way to tell an absent message from an empty one.
      /// </summary>
      private string _message;
      [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name = "message", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string Message
      {
          get { return _message ?? ""; }
          set { _message = value; }
      }

      /// <summary>Gets or sets whether the value of the property <see cref="Message"/> is explicitly assigned (used by message types with optional fields).</summary>
      [global::System.Xml.Serialization.XmlIgnore]
      [global::System.ComponentModel.Browsable(false)]
      public bool MessageSpecified { get { return _message != null; } set { if (value == (_message == null)) _message = value ? this.Message : (string)null; } }
      private bool ShouldSerializeMessage() { return MessageSpecified; }
      private void ResetMessage() { MessageSpecified = false; }

      /// <summary>
      /// Optional long, read as 0 when absent. The class attaches no unit to it.
      /// </summary>
      private long? _destroyRoomWait;
      [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name = "destroy_room_wait", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
          public long DestroyRoomWait
      {
        get { return _destroyRoomWait ?? default(long); }
        set { _destroyRoomWait = value; }
      }

      /// <summary>Gets or sets whether the value of the property <see cref="DestroyRoomWait"/> is explicitly assigned (used by message types with optional fields).</summary>
      [global::System.Xml.Serialization.XmlIgnore]
      [global::System.ComponentModel.Browsable(false)]
      public bool DestroyRoomWaitSpecified { get { return _destroyRoomWait != null; } set { if (value == (_destroyRoomWait== null)) _destroyRoomWait = value ? this.DestroyRoomWait : (long?)null; } }
      /// <summary>
      /// Written only while DestroyRoomWaitSpecified is true. Setting that flag true on an unset
      /// field sends 0.
      /// </summary>
      private bool ShouldSerializeDestroyRoomWait() { return DestroyRoomWaitSpecified; }
      private void ResetDestroyRoomWait() { DestroyRoomWaitSpecified = false; }

      /// <summary>
      /// Unknown-field storage.
      /// </summary>
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    /// <summary>
    /// Nested in ServerNotifyProto, as StageType is in StageProto. Its ProtoEnum names keep the
    /// schema spelling with underscores, while the C# members drop them.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"ServerNotifyType")]
      public enum ServerNotifyType
      {
            
            [global::ProtoBuf.ProtoEnum(Name=@"UNKNOWN", Value=0)]
            UNKNOWN = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"DESTROY_ROOM_ALERT", Value=1)]
            DESTROYROOMALERT = 1
      }
  
    }

  #endregion
  
}
