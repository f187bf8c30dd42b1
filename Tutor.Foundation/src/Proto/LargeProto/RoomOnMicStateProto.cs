/*
 * Declares data-only classes that protobuf-net maps to wire messages, with no logic beyond field
 * storage. Optional scalar fields share one pattern. A nullable backing field marks absence, the
 * getter returns the type's default when unset, and a Specified flag reports presence.
 * ShouldSerialize and Reset methods, which protobuf-net finds by their names, decide whether a
 * field is written or cleared. Required fields are plain values written on every serialization.
 * Each class keeps an extension object where protobuf-net stores fields it reads but does not map,
 * so those fields survive a read-and-write round trip.
 */
namespace Tutor.Foundation.Proto.LargeProto
{
    using global::System;
    using global::System.Collections.Generic;
    using global::ProtoBuf;

    /// <summary>
    /// Both fields are optional, so an empty instance encodes no fields at all and decodes back as
    /// OnMicUser null and Mode 0. To know whether a mode was actually sent, a reader must check
    /// ModeSpecified rather than compare Mode to 0.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RoomOnMicStateProto")]
    [ProtoLogging("OnMicUser", "Mode")]
    public class RoomOnMicStateProto : global::ProtoBuf.IExtensible
    {
        public RoomOnMicStateProto() {}
        
        /// <summary>
        /// This reference field has no Specified flag, because null is itself the absent state.
        /// protobuf-net skips a null member when writing, so setting OnMicUser to null removes
        /// field 1 from the next encoding.
        /// </summary>
        private UserEntryProto _onMicUser = default(UserEntryProto);
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"onMicUser", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public UserEntryProto OnMicUser
        {
            get { return _onMicUser; }
            set { _onMicUser = value; }
        }
        private int? _mode;
        /// <summary>
        /// TwosComplement writes the int as a plain varint: a Mode of 1 takes one byte after the
        /// tag, while a negative value such as -1 is sign-extended and takes ten.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"mode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Mode
        {
            get { return _mode ?? default(int); }
            set { _mode = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool ModeSpecified
        {
          get { return _mode != null; }
          // Changes the field only when asked for the opposite of its current state. True on an
          // unset field stores 0 through the Mode getter, so a 0 is then written. False on a set
          // field returns it to null. True on a field already holding 5 keeps the 5.
          set { if (value == (_mode == null)) _mode = value ? this.Mode : (int?)null; }
        }
        /// <summary>
        /// protobuf-net calls these private methods by naming convention: ShouldSerializeMode
        /// decides whether field 2 is written, and ResetMode clears it through the same Specified
        /// setter.
        /// </summary>
        private bool ShouldSerializeMode() { return ModeSpecified; }
        private void ResetMode() { ModeSpecified = false; }
        
        /// <summary>
        /// Created lazily: GetExtensionObject allocates it only when createIfMissing is true, so on
        /// a message that carried no unknown fields a false request can return null.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
    /// <summary>
    /// Its single field is optional, so an instance with MicType unset encodes to an empty message;
    /// MicTypeSpecified is what tells a sent 0 from no value.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"OpenMicQueueProto")]
    [ProtoLogging]
    public class OpenMicQueueProto : global::ProtoBuf.IExtensible
    {
        public OpenMicQueueProto() {}
        
        private int? _micType;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"micType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int MicType
        {
            get { return _micType ?? default(int); }
            set { _micType = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool MicTypeSpecified
        {
          get { return _micType != null; }
          set { if (value == (_micType == null)) _micType = value ? this.MicType : (int?)null; }
        }
        private bool ShouldSerializeMicType() { return MicTypeSpecified; }
        private void ResetMicType() { MicTypeSpecified = false; }
        
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Maps no fields, so it carries no data of its own; anything a sender adds lands only in the
    /// extension object.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CloseMicQueueProto")]
    [ProtoLogging]
    public class CloseMicQueueProto : global::ProtoBuf.IExtensible
    {
        public CloseMicQueueProto() {}
        
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
    /// <summary>
    /// No constructor is declared, so C# supplies the public parameterless one that protobuf-net
    /// needs. Beyond that, it differs from RandomApproveMicProto only in its contract name and in
    /// lacking the ProtoLogging attribute.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DeprecatedRandomApproveMicProto")]
    public class DeprecatedRandomApproveMicProto : global::ProtoBuf.IExtensible
    {
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RandomApproveMicProto")]
    [ProtoLogging]
    public class RandomApproveMicProto : global::ProtoBuf.IExtensible
    {
        public RandomApproveMicProto() {}

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
    /// <summary>
    /// All three fields are optional and each is written only when set. A message may therefore
    /// carry, for example, just a new AvatarId, with Nickname and CameraAvailable left off the
    /// wire.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UpdateUserInfoProto")]
    public class UpdateUserInfoProto : global::ProtoBuf.IExtensible
    {
        public UpdateUserInfoProto() {}
        
        private string _nickname;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"nickname", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Nickname
        {
            // Falls back to an empty string, so callers never get null. An unset name and an
            // explicitly sent empty name read the same here and differ only in NicknameSpecified.
            get { return _nickname ?? ""; }
            set { _nickname = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool NicknameSpecified
        {
          get { return _nickname != null; }
          set { if (value == (_nickname == null)) _nickname = value ? this.Nickname : null; }
        }
        private bool ShouldSerializeNickname() { return NicknameSpecified; }
        private void ResetNickname() { NicknameSpecified = false; }

        private string _avatarId;
        /// <summary>
        /// The wire name avatar_id differs in form from the C# name; encoding uses tag 2, not
        /// either name, so renaming one side leaves the bytes unchanged.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"avatar_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string AvatarId
        {
            get { return _avatarId ?? ""; }
            set { _avatarId = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool AvatarIdSpecified
        {
          get { return _avatarId != null; }
          set { if (value == (_avatarId == null)) _avatarId = value ? this.AvatarId : null; }
        }
        private bool ShouldSerializeAvatarId() { return AvatarIdSpecified; }
        private void ResetAvatarId() { AvatarIdSpecified = false; }

        /// <summary>
        /// bool? keeps three states: true, false and absent. The CameraAvailable getter folds
        /// absent into false, so only CameraAvailableSpecified shows whether a camera state was
        /// sent at all.
        /// </summary>
        private bool? _cameraAvailable;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"cameraAvailable", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool CameraAvailable
        {
            get { return _cameraAvailable ?? default(bool); }
            set { _cameraAvailable = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool CameraAvailableSpecified
        {
            get { return _cameraAvailable != null; }
            set { if (value == (_cameraAvailable == null)) _cameraAvailable = value ? this.CameraAvailable : (bool?)null; }
        }
        private bool ShouldSerializeCameraAvailable() { return CameraAvailableSpecified; }
        private void ResetCameraAvailable() { CameraAvailableSpecified = false; }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Mixes two required ints with four optional fields. The required pair has no Specified flag
    /// or ShouldSerialize method, so they have no absent state on the sending side.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"BanInfoProto")]
    public class BanInfoProto : global::ProtoBuf.IExtensible
    {
        public BanInfoProto() { }

        /// <summary>
        /// IsRequired makes protobuf-net write this field on every serialization, so a Code of 0
        /// still appears on the wire rather than being dropped as a default.
        /// </summary>
        private int _code;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Code
        {
            get { return _code; }
            set { _code = value; }
        }

        private int _userId;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        private string _nickname;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"nickname", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Nickname
        {
            get { return _nickname ?? ""; }
            set { _nickname = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool NicknameSpecified
        {
            get { return _nickname != null; }
            set { if (value == (_nickname == null)) _nickname = value ? this.Nickname : null; }
        }
        private bool ShouldSerializeNickname() { return NicknameSpecified; }
        private void ResetNickname() { NicknameSpecified = false; }

        private int? _srcUserId;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"src_user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int SrcUserId
        {
            // Reads 0 when not sent, which looks the same as user id 0; SrcUserIdSpecified is the
            // only way to tell them apart.
            get { return _srcUserId ?? default(int); }
            set { _srcUserId = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool SrcUserIdSpecified
        {
            get { return _srcUserId != null; }
            set { if (value == (_srcUserId == null)) _srcUserId = value ? this.SrcUserId : (int?)null; }
        }
        private bool ShouldSerializeSrcUserId() { return SrcUserIdSpecified; }
        private void ResetSrcUserId() { SrcUserIdSpecified = false; }

        private string _srcNickname;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"src_nickname", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string SrcNickname
        {
            get { return _srcNickname ?? ""; }
            set { _srcNickname = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool SrcNicknameSpecified
        {
            get { return _srcNickname != null; }
            set { if (value == (_srcNickname == null)) _srcNickname = value ? this.SrcNickname : null; }
        }
        private bool ShouldSerializeSrcNickname() { return SrcNicknameSpecified; }
        private void ResetSrcNickname() { SrcNicknameSpecified = false; }

        private int? _srcUserRole;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"src_user_role", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int SrcUserRole
        {
            // Carried as a raw int with no enum mapping here, so any role number passes through
            // unchanged and unvalidated.
            get { return _srcUserRole ?? default(int); }
            set { _srcUserRole = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool SrcUserRoleSpecified
        {
            get { return _srcUserRole != null; }
            set { if (value == (_srcUserRole == null)) _srcUserRole = value ? this.SrcUserRole : (int?)null; }
        }
        private bool ShouldSerializeSrcUserRole() { return SrcUserRoleSpecified; }
        private void ResetSrcUserRole() { SrcUserRoleSpecified = false; }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
