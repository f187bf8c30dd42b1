/*
 * Defines a protobuf-net message holding two optional longs: a card id (field 1) and an origin
 * card id (field 2). Each has its own nullable store and Specified flag, so either can be sent
 * without the other. The serializer asks ShouldSerializeCardId and ShouldSerializeOriginCardId
 * before writing each one. Nothing here checks that the two ids differ or relate to each other in
 * any way.
 */
using System;

namespace Tutor.Foundation.Proto.CommonProto
{
    [Serializable, global::ProtoBuf.ProtoContract(Name = @"RecreateSpeakingCardProto")]
    [ProtoLogging("CardId", "OriginCardId")]
    public class RecreateSpeakingCardProto : global::ProtoBuf.IExtensible
    {
        private long? _cardId;

        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name = @"cardId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long CardId
        {
            get { return _cardId ?? default(long); }
            set { _cardId = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool CardIdSpecified
        {
            get { return _cardId != null; }
            // Switching on from unset gives a present 0. Switching off clears the value.
            set { if (value == (_cardId == null)) _cardId = value ? this.CardId : (long?)null; }
        }
        private bool ShouldSerializeCardId() => CardIdSpecified;
        private void ResetCardId() => CardIdSpecified = false;
        
        /// <summary>
        /// This has its own presence, separate from _cardId. Reading OriginCardId when unset
        /// returns 0, exactly as a real 0 would, so check OriginCardIdSpecified.
        /// </summary>
        private long? _originCardId;

        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name = @"originCardId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long OriginCardId
        {
            get { return _originCardId ?? default(long); }
            set { _originCardId = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool OriginCardIdSpecified
        {
            get { return _originCardId != null; }
            // Switching the flag on stores the current OriginCardId, which is 0 when unset.
            // Switching it off nulls the field.
            set { if (value == (_originCardId == null)) _originCardId = value ? this.OriginCardId : (long?)null; }
        }
        private bool ShouldSerializeOriginCardId() => OriginCardIdSpecified;
        private void ResetOriginCardId() => OriginCardIdSpecified = false;

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
