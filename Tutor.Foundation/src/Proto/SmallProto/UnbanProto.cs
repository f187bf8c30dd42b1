/*
 * Describes an unban event with the same wire layout as BanProto: a required user id at tag 1 and
 * optional nickname and source-user fields at tags 2 to 5. Each optional field uses a
 * null-means-absent backing field with Specified, ShouldSerialize and Reset helpers. Through
 * IUnbanProto it exposes a fixed TeamId and a chat-entry conversion that matches BanProto's except
 * that the entry is marked as not banned.
 */
namespace Tutor.Foundation.Proto.SmallProto {
  
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UnbanProto")]
    [ProtoLogging("UserId")]
    [global::System.Diagnostics.DebuggerDisplay("UserId = {UserId}, Nickname = {Nickname}")]
    public class UnbanProto : global::ProtoBuf.IExtensible, Tutor.Foundation.Proto.Interface.IUnbanProto
    {
        private int _userId;
        private string _nickname;
        /// <summary>
        /// Null stands for absent, and the getters turn that into 0 or "". Only the Specified flags
        /// tell an unset source from a real zero or empty value.
        /// </summary>
        private int? _srcUserId = null;
        private string _srcNickname;
        private int? _srcUserRole = null;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Required, so it is written even when zero. TwosComplement makes a negative id cost ten
        /// bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"nickname", DataFormat = global::ProtoBuf.DataFormat.Default)]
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
            // Changes the field only when the request differs from the current state. True on a
            // null nickname stores "", making it present but empty. False on a set nickname clears
            // it.
            set { if (value == (_nickname == null)) _nickname = value ? this.Nickname : (string) null; }
        }
        /// <summary>
        /// Both helpers go through NicknameSpecified, so reflection-based serializers see the same
        /// presence as the flag.
        /// </summary>
        private bool ShouldSerializeNickname() { return NicknameSpecified; }
        private void ResetNickname() { NicknameSpecified = false; }

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"src_user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int SrcUserId
        {
            get { return _srcUserId ?? default(int); }
            set { _srcUserId = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool SrcUserIdSpecified
        {
            get { return _srcUserId != null; }
            // Example: a fresh message reads SrcUserId as 0 and skips tag 3. After
            // SrcUserIdSpecified = true the field holds 0 and tag 3 is written.
            set { if (value == (_srcUserId == null)) _srcUserId = value ? this.SrcUserId : (int?) null; }
        }
        private bool ShouldSerializeSrcUserId() { return SrcUserIdSpecified; }
        private void ResetSrcUserId() { SrcUserIdSpecified = false; }

        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"src_nickname", DataFormat = global::ProtoBuf.DataFormat.Default)]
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
            // Same rule as the nickname flag: true on an absent source nickname stores "", and
            // false clears a set one.
            set { if (value == (_srcNickname == null)) _srcNickname = value ? this.SrcNickname : (string) null; }
        }
        private bool ShouldSerializeSrcNickname() { return SrcNicknameSpecified; }
        private void ResetSrcNickname() { SrcNicknameSpecified = false; }

        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"src_user_role", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int SrcUserRole
        {
            get { return _srcUserRole ?? default(int); }
            set { _srcUserRole = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool SrcUserRoleSpecified
        {
            get { return _srcUserRole != null; }
            // Example: after SrcUserRole = 2, setting this to false drops the value, so the getter
            // returns 0 and tag 5 is omitted.
            set { if (value == (_srcUserRole == null)) _srcUserRole = value ? this.SrcUserRole : (int?) null; }
        }
        private bool ShouldSerializeSrcUserRole() { return SrcUserRoleSpecified; }
        private void ResetSrcUserRole() { SrcUserRoleSpecified = false; }

        /// <summary>
        /// Creates the holder for undeclared tags only on demand.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// Fixed at -1. Assignments are dropped, and it is not serialized.
        /// </summary>
        public int TeamId { get{return -1;} set {} }

        /// <summary>
        /// Builds a chat entry flagged as ban info but with IsBaned false. UserRole and SrcNickname
        /// come from the optional source fields, so an unset source gives 0 and "". The display
        /// name is whatever FormatedUserName returns for this message.
        /// </summary>
        public Tutor.Foundation.Chat.ChatItem ToChatItem()
        {
            return new Tutor.Foundation.Chat.ChatItem
            {
                Nickname = Tutor.Foundation.Proto.Extension.ProtoFormatExtensions.FormatedUserName(this),
                IsBanInfo = true,
                UserId = UserId,
                UserRole = SrcUserRole,
                IsBaned = false,
                SrcNickname = SrcNickname
            };
        }
    }
}
