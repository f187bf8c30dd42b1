/*
 * Defines a protobuf-net message carrying one optional card id as field 1. Presence is tracked by
 * a nullable field and exposed as CardIdSpecified, and the field is written only when present.
 * Unknown wire fields are kept in the extension object.
 */
using System;

namespace Tutor.Foundation.Proto.CommonProto
{
    [Serializable, global::ProtoBuf.ProtoContract(Name = @"EndSpeakingProto")]
    [ProtoLogging("CardId")]
    public class EndSpeakingProto : global::ProtoBuf.IExtensible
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
            // Switching the flag from off to on stores 0. Switching it from on to off sets the id
            // back to null. Repeating the current state does nothing.
            set { if (value == (_cardId == null)) _cardId = value ? this.CardId : (long?)null; }
        }
        private bool ShouldSerializeCardId() { return CardIdSpecified; }
        private void ResetCardId() { CardIdSpecified = false; }        

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
