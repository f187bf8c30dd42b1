/*
 * Carries the outcome of an unban request: a required result code at tag 1 and a required user id
 * at tag 2, plus an extension holder for unknown tags. It matches BanResultProto's layout. Its
 * ToChatItem takes the name and role from the caller and marks the entry as not banned.
 */
namespace Tutor.Foundation.Proto.SmallProto {
  
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UnbanResultProto")]
    [ProtoLogging("UserId", "Result")]
    [global::System.Diagnostics.DebuggerDisplay("UserId = {UserId}")]
    public class UnbanResultProto : global::ProtoBuf.IExtensible,Tutor.Foundation.Proto.Interface.IUnbanResultProto
    {
        private int _result;
        private int _userId;
        private global::ProtoBuf.IExtension extensionObject;
      
        /// <summary>
        /// Both integers are required, so a result of 0 is still written. Negative values take ten
        /// bytes as plain varints.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Result
        {
            get { return _result; }
            set { _result = value; }
        }
        
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }
     
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// Fixed at -1. Assignments are dropped, and with no ProtoMember attribute it never reaches
        /// the wire.
        /// </summary>
        public int TeamId { get{return -1;} set {} }

        /// <summary>
        /// nickName and userType come from the caller, and the user id goes to FormatUserName as
        /// decimal text. IsBaned is false here and no source nickname is set.
        /// </summary>
        public Tutor.Foundation.Chat.ChatItem ToChatItem(string nickName, int userType)
        {
            return new Tutor.Foundation.Chat.ChatItem
            {
                Nickname = Tutor.Foundation.Proto.Extension.ProtoFormatExtensions.FormatUserName(nickName, UserId.ToString()),
                IsBanInfo = true,
                UserId = UserId,
                UserRole = userType,
                IsBaned = false
            };
        }
    }
}
