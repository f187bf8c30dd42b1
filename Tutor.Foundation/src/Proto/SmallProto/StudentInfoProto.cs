/*
 * Describes one student: user id, online flag, nickname, avatar id, device type code, camera
 * availability, hand-raised flag, on-mic flag and ban flag, each an optional protobuf field. Each
 * field sits in a nullable backing value, so "not sent" differs from 0, false or an empty string.
 * The public getter returns that default when a field is unset. The Specified, ShouldSerialize and
 * Reset members expose and control presence for protobuf-net, so one message can carry only some
 * of a student's fields.
 */
using System;


namespace Tutor.Foundation.Proto.SmallProto
{

    /// <summary>
    /// 学生信息
    /// </summary>
    [global::System.Serializable,
     global::ProtoBuf.ProtoContract(Name=@"StudentInfoProto")]
    public class StudentInfoProto : global::ProtoBuf.IExtensible
    {
        public StudentInfoProto() {}
        
        /// <summary>
        /// Null until assigned, so UserId reads 0 when unset. UserIdSpecified is the only way to
        /// know an id was received.
        /// </summary>
        private int? _userId;
        /// <summary>
        /// 用户id
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"userId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int UserId
        {
            get { return _userId ?? default(int); }
            set { _userId = value; }
        }
        /// <summary>
        /// 不参与序列化, 不可见于绑定
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore, global::System.ComponentModel.Browsable(false)]
        public bool UserIdSpecified
        {
            get { return _userId != null; }
            set
            {
                // Flips presence only when needed. True on an unset id stores 0, false on a set
                // one clears it, and a request matching the current state does nothing.
                if (value == (_userId == null))
                    _userId = value ? this.UserId : (int?) null;
            }
        }

        /// <summary>
        /// protobuf-net calls ShouldSerialize and Reset by name. Both go through the Specified
        /// property, so writing and clearing follow one rule.
        /// </summary>
        private bool ShouldSerializeUserId()
        {
            return UserIdSpecified;
        }
        private void ResetUserId()
        {
            UserIdSpecified = false;
        }

        /// <summary>
        /// An absent online flag reads false, the same as an explicit false; OnlineSpecified tells
        /// them apart.
        /// </summary>
        private bool? _online;
        /// <summary>
        /// 是否在线
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"online", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool Online
        {
            get { return _online ?? default(bool); }
            set { _online = value; }
        }
        /// <summary>
        /// 不参与序列化, 不可见于绑定
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore, global::System.ComponentModel.Browsable(false)]
        public bool OnlineSpecified
        {
            get { return _online != null; }
            set
            {
                if (value == (_online == null))
                    _online = value ? this.Online : (bool?) null;
            }
        }

        private bool ShouldSerializeOnline()
        {
            return OnlineSpecified;
        }
        private void ResetOnline()
        {
            OnlineSpecified = false;
        }

        /// <summary>
        /// Strings use null for absent, and the getter turns that into an empty string. Callers
        /// never get null, but presence is hidden.
        /// </summary>
        private string _nickname;
        /// <summary>
        /// 昵称
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"nickname", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Nickname
        {
            get { return _nickname ?? ""; }
            set { _nickname = value; }
        }
        /// <summary>
        /// 不参与序列化, 不可见于绑定
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore, global::System.ComponentModel.Browsable(false)]
        public bool NicknameSpecified
        {
            get { return _nickname != null; }
            set
            {
                // Turning presence on for a null nickname stores the empty string from the getter,
                // so an empty field is then written. Turning it off sets null.
                if (value == (_nickname == null))
                    _nickname = value ? this.Nickname : null;
            }
        }

        private bool ShouldSerializeNickname()
        {
            return NicknameSpecified;
        }
        private void ResetNickname()
        {
            NicknameSpecified = false;
        }

        /// <summary>
        /// Follows the nickname pattern: an empty string read back may mean absent or sent empty,
        /// and AvatarIdSpecified decides which.
        /// </summary>
        private string _avatarId;
        /// <summary>
        /// 头像id
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"avatarId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string AvatarId
        {
            get { return _avatarId ?? ""; }
            set { _avatarId = value; }
        }
        /// <summary>
        /// 不参与序列化, 不可见于绑定
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore, global::System.ComponentModel.Browsable(false)]
        public bool AvatarIdSpecified
        {
            get { return _avatarId != null; }
            set
            {
                if (value == (_avatarId == null))
                    _avatarId = value ? this.AvatarId : null;
            }
        }

        private bool ShouldSerializeAvatarId()
        {
            return AvatarIdSpecified;
        }
        private void ResetAvatarId()
        {
            AvatarIdSpecified = false;
        }

        /// <summary>
        /// Holds a device type as a raw int code. An unset code reads 0, so test
        /// DeviceTypeSpecified before acting on a 0.
        /// </summary>
        private int? _deviceType;
        /// <summary>
        /// <see cref="Tutor.Foundation.Proto.Enum.DeviceType"/>
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"deviceType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int DeviceType
        {
            get { return _deviceType ?? default(int); }
            set { _deviceType = value; }
        }
        /// <summary>
        /// 不参与序列化, 不可见于绑定
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore, global::System.ComponentModel.Browsable(false)]
        public bool DeviceTypeSpecified
        {
            get { return _deviceType != null; }
            set
            {
                if (value == (_deviceType == null))
                    _deviceType = value ? this.DeviceType : (int?) null;
            }
        }

        /// <summary>
        /// The write decision for field 5 follows presence, so an explicit code 0 is written while
        /// an unset one is skipped.
        /// </summary>
        private bool ShouldSerializeDeviceType()
        {
            return DeviceTypeSpecified;
        }
        private void ResetDeviceType()
        {
            DeviceTypeSpecified = false;
        }

        /// <summary>
        /// Like the other flags, camera availability separates "not sent" from false only through
        /// CameraAvailableSpecified.
        /// </summary>
        private bool? _cameraAvailable;
        /// <summary>
        /// 摄像头是否可用
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"cameraAvailable", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool CameraAvailable
        {
            get { return _cameraAvailable ?? default(bool); }
            set { _cameraAvailable = value; }
        }
        /// <summary>
        /// 不参与序列化, 不可见于绑定
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore, global::System.ComponentModel.Browsable(false)]
        public bool CameraAvailableSpecified
        {
            get { return _cameraAvailable != null; }
            set
            {
                if (value == (_cameraAvailable == null))
                    _cameraAvailable = value ? this.CameraAvailable : (bool?) null;
            }
        }

        private bool ShouldSerializeCameraAvailable()
        {
            return CameraAvailableSpecified;
        }
        private void ResetCameraAvailable()
        {
            CameraAvailableSpecified = false;
        }

        /// <summary>
        /// The getter cannot express "leave unchanged", so a receiver must check HandsUpSpecified
        /// first. A sender leaves the flag out by never assigning it or by setting HandsUpSpecified
        /// to false.
        /// </summary>
        private bool? _handsUp;
        /// <summary>
        /// 是否举手<br/>
        /// (客户端的用法：如果没有设置该值就意味着不改变该字段的值)
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"handsUp", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool HandsUp
        {
            get { return _handsUp ?? default(bool); }
            set { _handsUp = value; }
        }
        /// <summary>
        /// 不参与序列化, 不可见于绑定
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore, global::System.ComponentModel.Browsable(false)]
        public bool HandsUpSpecified
        {
            get { return _handsUp != null; }
            set
            {
                // Setting true on an unset flag records false as an explicit value, which is
                // different from omitting it.
                if (value == (_handsUp == null))
                    _handsUp = value ? this.HandsUp : (bool?) null;
            }
        }

        private bool ShouldSerializeHandsUp()
        {
            return HandsUpSpecified;
        }
        private void ResetHandsUp()
        {
            HandsUpSpecified = false;
        }

        /// <summary>
        /// Assigning OnMic, even to false, makes the field present and written. Only an unassigned
        /// or reset field is left out of the message.
        /// </summary>
        private bool? _onMic;
        /// <summary>
        /// 是否有权利说话(举手发言)<br/>
        /// (客户端的用法如下: <br/>
        /// 如果没有设置该值就意味着不改变该字段的值; 如果设置该值为 true, 认为已接受该课程成员的举手请求, 也就是说该用户在麦上, 如果设置该值为 false, 认为正在取消授权该课程成员的 Mic, 也就是把用户下麦)
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"onMic", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool OnMic
        {
            get { return _onMic ?? default(bool); }
            set { _onMic = value; }
        }
        /// <summary>
        /// 不参与序列化, 不可见于绑定
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore, global::System.ComponentModel.Browsable(false)]
        public bool OnMicSpecified
        {
            get { return _onMic != null; }
            set
            {
                if (value == (_onMic == null))
                    _onMic = value ? this.OnMic : (bool?) null;
            }
        }

        private bool ShouldSerializeOnMic()
        {
            return OnMicSpecified;
        }
        private void ResetOnMic()
        {
            OnMicSpecified = false;
        }

        /// <summary>
        /// Ban reads false when absent. A receiver that must tell a missing value from an explicit
        /// false has to check BanSpecified.
        /// </summary>
        private bool? _ban;
        /// <summary>
        /// 发consumerList时表示是否被禁言<br/>
        /// 发listElementOprate时表示禁言操作(客户端的用法如下: 必须设置此值, 设置true为禁言, 设置false为解禁)<br/>
        /// </summary>
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"ban", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool Ban
        {
            get { return _ban ?? default(bool); }
            set { _ban = value; }
        }
        /// <summary>
        /// 不参与序列化, 不可见于绑定
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore, global::System.ComponentModel.Browsable(false)]
        public bool BanSpecified
        {
            get { return _ban != null; }
            set
            {
                // Follows the same flip rule as the other flags: true on an unset ban stores
                // false, and false on a set ban clears it.
                if (value == (_ban == null))
                    _ban = value ? this.Ban : (bool?) null;
            }
        }

        private bool ShouldSerializeBan()
        {
            return BanSpecified;
        }
        private void ResetBan()
        {
            BanSpecified = false;
        }

        /// <summary>
        /// Keeps fields this class does not declare so they are written back on re-serialize. The
        /// object is created only when createIfMissing is true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
