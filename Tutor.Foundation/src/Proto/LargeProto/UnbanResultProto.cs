/*
 * Reply to an unban request, holding a required result code and user id plus an optional team id
 * and name that use the Specified/ShouldSerialize pattern. It carries no nickname or role, so the
 * caller of ToChatItem provides them.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using ProtoBuf;
using Tutor.Foundation.Chat;
using Tutor.Foundation.Proto.Extension;
using Tutor.Foundation.Proto.Interface;
namespace Tutor.Foundation.Proto.LargeProto
{
    [Serializable, ProtoContract(Name = @"UnbanResultProto"), ProtoLogging(new[] { "UserId", "Result" })]
    [DebuggerDisplay("UserId = {UserId}")]
    public class UnbanResultProto : IExtensible, IUnbanResultProto
    {
        public UnbanResultProto() { }

        private int _result;
        // Required, so it is written even when it is 0. TwosComplement makes a negative code a
        // ten-byte varint.
        [ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _result; }
            set { _result = value; }
        }

        private int _userId;
        [ProtoMember(2, IsRequired = true, Name = @"user_id", DataFormat = DataFormat.TwosComplement)]
        public int UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        private int? _teamId;
        // The getter returns 0 while unset. Setting TeamIdSpecified to true on an unset field
        // stores 0, after which field 3 is written.
        [ProtoMember(3, IsRequired = false, Name = @"team_id", DataFormat = DataFormat.TwosComplement)]
        public int TeamId
        {
            get { return _teamId ?? default(int); }
            set { _teamId = value; }
        }
        [XmlIgnore, Browsable(false)]
        public bool TeamIdSpecified { get { return _teamId.HasValue; } set { if (value == (_teamId == null)) _teamId = value ? this.TeamId : (int?)null; } }
        private bool ShouldSerializeTeamId() { return TeamIdSpecified; }
        private void ResetTeamId() { TeamIdSpecified = false; }

        private string _teamName;
        [ProtoMember(4, IsRequired = false, Name = @"team_name", DataFormat = DataFormat.Default)]
        public string TeamName
        {
            get { return _teamName ?? ""; }
            set { _teamName = value; }
        }
        // True on a null name stores "" and false clears it, while a call that matches the current
        // state changes nothing.
        [XmlIgnore, Browsable(false)]
        public bool TeamNameSpecified { get { return null != _teamName; } set { if (value == (null == _teamName)) _teamName = value ? this.TeamName : null; } }
        private bool ShouldSerializeTeamName() { return TeamNameSpecified; }
        private void ResetTeamName() { TeamNameSpecified = false; }
        // Created lazily by Extensible.GetExtensionObject to hold fields this class does not
        // declare.
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        // Builds an unban chat entry with IsBanInfo true and IsBaned false, using the caller's
        // nickName and userType. FormatUserName receives the user id as text, so UserId 7 passes
        // "7". TeamId is 0 when unset, and TeamName is dropped.
        public ChatItem ToChatItem(string nickName, int userType)
        {
            return new ChatItem
            {
                Nickname = nickName.FormatUserName(UserId.ToString()),
                IsBanInfo = true,
                UserId = UserId,
                UserRole = userType,
                IsBaned = false,
                TeamId = TeamId
            };
        }
    }
}
