/*
 * Wire contract for a user as embedded in the room messages: a required numeric id and nickname,
 * plus six optional fields for role, team id, team name, avatar id, device type and camera
 * availability. Each optional field lives in a nullable backing field. Its Specified,
 * ShouldSerialize and Reset members let protobuf-net skip absent values and let callers tell an
 * absent value from 0, false or an empty string. Undeclared fields are kept in the extension
 * object for round trips.
 */
using System;
using ProtoBuf;

namespace Tutor.Foundation.Proto.LargeProto
{
    /// <summary>
    /// The debugger shows each instance by UserId and Nickname, which keeps lists of entries
    /// readable while stepping through code.
    /// </summary>
    [global::System.Serializable]
    [global::ProtoBuf.ProtoContract(Name = @"UserEntryProto")]

    [ProtoLogging("UserId")]
    [System.Diagnostics.DebuggerDisplayAttribute("UserId = {UserId}, Nickname = {Nickname}")]
    public class UserEntryProto : IExtensible
    {
        /// <summary>
        /// user_id and nickname have no presence tracking: both are required, so they are always
        /// written and a 0 id cannot be told apart from an unset one.
        /// </summary>
        private int _userId;
        private string _nickname;
        private System.Nullable<int> _role;
        private System.Nullable<int> _teamId;
        private string _teamName;

        private string _avatarId;

        private System.Nullable<int> _deviceType;
        private System.Nullable<bool> _cameraAvailable;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        /// <summary>
        /// Required string with no fallback: unlike TeamName and AvatarId, its getter returns null
        /// when nothing was assigned.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"nickname", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Nickname
        {
            get { return _nickname; }
            set { _nickname = value; }
        }

        /// <summary>
        /// Role reads 0 when field 3 is absent; RoleSpecified tells that apart from a sent 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"role", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]

        public int Role
        {
            get { return _role ?? default(int); }
            set { _role = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]

        public bool RoleSpecified
        {
            get { return _role != null; }
            set
            {
                if (value == (_role == null))
                {
                    _role = value ? Role : (int?)null;
                }
            }
        }

        private bool ShouldSerializeRole()
        {
            return RoleSpecified;
        }

        private void ResetRole()
        {
            RoleSpecified = false;
        }

        /// <summary>
        /// TeamId reads 0 when field 4 is absent, so check TeamIdSpecified before treating 0 as a
        /// team.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"team_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]

        public int TeamId
        {
            get { return _teamId ?? default(int); }
            set { _teamId = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]

        public bool TeamIdSpecified
        {
            get { return _teamId != null; }
            set
            {
                if (value == (_teamId == null))
                {
                    _teamId = value ? TeamId : (int?)null;
                }
            }
        }

        private bool ShouldSerializeTeamId()
        {
            return TeamIdSpecified;
        }

        private void ResetTeamId()
        {
            TeamIdSpecified = false;
        }

        /// <summary>
        /// The getter turns an absent team name into an empty string, so callers need no null
        /// check, but they must use TeamNameSpecified to learn whether a name was sent.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"team_name", DataFormat = global::ProtoBuf.DataFormat.Default)]

        public string TeamName
        {
            get { return _teamName ?? ""; }
            set { _teamName = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]

        public bool TeamNameSpecified
        {
            get { return _teamName != null; }
            set
            {
                // Setting TeamNameSpecified true while the name is null stores the getter's empty
                // string, so the field becomes present and is written as a zero-length string;
                // setting it false clears it to null.
                if (value == (_teamName == null))
                {
                    _teamName = value ? TeamName : (string)null;
                }
            }
        }

        private bool ShouldSerializeTeamName()
        {
            return TeamNameSpecified;
        }

        private void ResetTeamName()
        {
            TeamNameSpecified = false;
        }

        /// <summary>
        /// Same scheme as TeamName: an absent avatar id reads as an empty string, and
        /// AvatarIdSpecified reports whether one was received or assigned.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"avatar_id", DataFormat = global::ProtoBuf.DataFormat.Default)]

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
            set
            {
                if (value == (_avatarId == null))
                {
                    _avatarId = value ? AvatarId : (string)null;
                }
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
        /// Untyped int code with varint encoding; unset reads 0, and DeviceTypeSpecified separates
        /// that from a sent 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"deviceType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]

        public int DeviceType
        {
            get { return _deviceType ?? default(int); }
            set { _deviceType = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]

        public bool DeviceTypeSpecified
        {
            get { return _deviceType != null; }
            set
            {
                if (value == (_deviceType == null))
                {
                    _deviceType = value ? DeviceType : (int?)null;
                }
            }
        }

        private bool ShouldSerializeDeviceType()
        {
            return DeviceTypeSpecified;
        }

        private void ResetDeviceType()
        {
            DeviceTypeSpecified = false;
        }

        /// <summary>
        /// An absent flag reads false, the same as a sent false; CameraAvailableSpecified tells
        /// which.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"cameraAvailable", DataFormat = global::ProtoBuf.DataFormat.Default)]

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
            set
            {
                if (value == (_cameraAvailable == null))
                {
                    _cameraAvailable = value ? CameraAvailable : (bool?)null;
                }
            }
        }

        /// <summary>
        /// Consulted by protobuf-net before writing field 8, so a false value is written once it
        /// has been assigned and skipped only while unset.
        /// </summary>
        private bool ShouldSerializeCameraAvailable()
        {
            return CameraAvailableSpecified;
        }

        private void ResetCameraAvailable()
        {
            CameraAvailableSpecified = false;
        }

        /// <summary>
        /// Holds fields received but not declared here, so they are written back out when the entry
        /// is serialized again.
        /// </summary>
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
