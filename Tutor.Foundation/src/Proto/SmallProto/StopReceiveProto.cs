/*
 * Carries three required integers: a media type at tag 1, a user id at tag 2 and a target user id
 * at tag 3, with an extension holder for unknown tags. Its layout matches StartReceiveProto field
 * for field.
 */
namespace Tutor.Foundation.Proto.SmallProto {
  
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StopReceiveProto")]
    public class StopReceiveProto : global::ProtoBuf.IExtensible
    {
        private int _mediaType;
        private int _userId;
        private int _targetUserId;
        private global::ProtoBuf.IExtension extensionObject;
      
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"media_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int MediaType
        {
            get { return _mediaType; }
            set { _mediaType = value; }
        }
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        /// <summary>
        /// Required like the other two, so a target of 0 is still written. TwosComplement makes a
        /// negative id cost ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"target_user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int TargetUserId
        {
            get { return _targetUserId; }
            set { _targetUserId = value; }
        }

        /// <summary>
        /// Creates the holder for undeclared tags only when createIfMissing is true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
