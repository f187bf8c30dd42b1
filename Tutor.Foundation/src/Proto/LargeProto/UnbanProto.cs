/*
 * Announces that a user's ban has been lifted and has the same seven fields and tags as BanProto:
 * a required user_id, then optional nickname, source user id, nickname and role, team id and team
 * name. Each optional field keeps a nullable backing field and reports itself through
 * XxxSpecified, and ShouldSerializeXxx keeps it off the wire while unset. ToChatItem turns the
 * message into a chat entry marked as ban info but not banned.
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
    [Serializable, ProtoContract(Name = @"UnbanProto"), ProtoLogging(new[] { "UserId" })]
    [DebuggerDisplay("UserId = {UserId}, Nickname = {Nickname}")]
    public class UnbanProto : IExtensible, IUnbanProto
    {
        public UnbanProto() { }

        private int _userId;
        // Required, so it is written even when it is 0.
        [ProtoMember(1, IsRequired = true, Name = @"user_id", DataFormat = DataFormat.TwosComplement)]
        public int UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        private string _nickname;
        [ProtoMember(2, IsRequired = false, Name = @"nickname", DataFormat = DataFormat.Default)]
        public string Nickname
        {
            // Falls back to "" while unset, so an empty getter result does not show whether a
            // nickname was sent.
            get { return _nickname ?? ""; }
            set { _nickname = value; }
        }
        // Only flips state: true on null stores "", false on a value stores null, and a call that
        // matches the current state does nothing.
        [XmlIgnore, Browsable(false)]
        public bool NicknameSpecified { get { return null != _nickname; } set { if (value == (null == _nickname)) _nickname = value ? this.Nickname : null; } }
        private bool ShouldSerializeNickname() { return NicknameSpecified; }
        private void ResetNickname() { NicknameSpecified = false; }
        // A null value means not sent. The getter hides this by returning 0.
        private int? _srcUserId;
        [ProtoMember(3, IsRequired = false, Name = @"src_user_id", DataFormat = DataFormat.TwosComplement)]
        public int SrcUserId
        {
            get { return _srcUserId ?? default(int); }
            set { _srcUserId = value; }
        }
        // Setting true on an unset id stores 0, so a message with SrcUserIdSpecified = true and no
        // id assigned writes src_user_id 0.
        [XmlIgnore, Browsable(false)]
        public bool SrcUserIdSpecified { get { return _srcUserId.HasValue; } set { if (value == (_srcUserId == null)) _srcUserId = value ? this.SrcUserId : (int?)null; } }
        private bool ShouldSerializeSrcUserId() { return SrcUserIdSpecified; }
        private void ResetSrcUserId() { SrcUserIdSpecified = false; }

        private string _srcNickname;
        [ProtoMember(4, IsRequired = false, Name = @"src_nickname", DataFormat = DataFormat.Default)]
        public string SrcNickname
        {
            get { return _srcNickname ?? ""; }
            set { _srcNickname = value; }
        }
        // Same toggle as NicknameSpecified: true on null stores "", and false clears to null.
        [XmlIgnore, Browsable(false)]
        public bool SrcNicknameSpecified { get { return null != _srcNickname; } set { if (value == (null == _srcNickname)) _srcNickname = value ? this.SrcNickname : null; } }
        private bool ShouldSerializeSrcNickname() { return SrcNicknameSpecified; }
        private void ResetSrcNickname() { SrcNicknameSpecified = false; }
        // The source user's role, which ToChatItem copies into ChatItem.UserRole.
        private int? _srcUserRole;
        [ProtoMember(5, IsRequired = false, Name = @"src_user_role", DataFormat = DataFormat.TwosComplement)]
        public int SrcUserRole
        {
            get { return _srcUserRole ?? default(int); }
            set { _srcUserRole = value; }
        }
        // Setting true on an unset role stores 0, and setting false removes it from the output.
        [XmlIgnore, Browsable(false)]
        public bool SrcUserRoleSpecified { get { return _srcUserRole.HasValue; } set { if (value == (_srcUserRole == null)) _srcUserRole = value ? this.SrcUserRole : (int?)null; } }
        private bool ShouldSerializeSrcUserRole() { return SrcUserRoleSpecified; }
        private void ResetSrcUserRole() { SrcUserRoleSpecified = false; }

        // Reads 0 while unset, which is also the value ToChatItem passes on when no team was sent.
        private int? _teamId;
        [ProtoMember(6, IsRequired = false, Name = @"team_id", DataFormat = DataFormat.TwosComplement)]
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
        [ProtoMember(7, IsRequired = false, Name = @"team_name", DataFormat = DataFormat.Default)]
        public string TeamName
        {
            get { return _teamName ?? ""; }
            set { _teamName = value; }
        }
        // True on null stores "", and false clears to null.
        [XmlIgnore, Browsable(false)]
        public bool TeamNameSpecified { get { return null != _teamName; } set { if (value == (null == _teamName)) _teamName = value ? this.TeamName : null; } }
        private bool ShouldSerializeTeamName() { return TeamNameSpecified; }
        private void ResetTeamName() { TeamNameSpecified = false; }

        // Unknown fields read from the wire are kept here, so re-serializing the message preserves
        // them.
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        // Same mapping as a ban entry, except that IsBaned is false while IsBanInfo stays true.
        // The nickname comes from the FormatedUserName extension on this message, and unset
        // SrcNickname and TeamId arrive as "" and 0. TeamName and SrcUserId are not copied.
        public ChatItem ToChatItem()
        {
            return new ChatItem
            {
                Nickname = this.FormatedUserName(),
                IsBanInfo = true,
                UserId = UserId,
                UserRole = SrcUserRole,
                IsBaned = false,
                SrcNickname = SrcNickname,
                TeamId = TeamId
            };
        }
    }
}
