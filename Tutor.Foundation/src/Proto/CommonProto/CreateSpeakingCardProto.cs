/*
 * Defines a protobuf-net message that pairs an optional card id (field 1, long) with an optional
 * keynote page id (field 2, int). Each value sits in a nullable backing field, and a matching
 * Specified flag reports whether it was set. The ShouldSerialize and Reset methods let the
 * serializer skip or clear each field on its own, so a message may carry either id, both or
 * neither. The ProtoLogging attribute names these same two properties.
 */
using System;

namespace Tutor.Foundation.Proto.CommonProto
{
    [Serializable, global::ProtoBuf.ProtoContract(Name = @"CreateSpeakingCardProto")]
    [ProtoLogging("CardId", "KeynotePageId")]
    public class CreateSpeakingCardProto : global::ProtoBuf.IExtensible
    {
        private long? _cardId;

        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name = @"cardId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long CardId
        {
            // An absent id reads as 0. Writing any value, 0 included, marks it present.
            get { return _cardId ?? default(long); }
            set { _cardId = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool CardIdSpecified
        {
            get { return _cardId != null; }
            // Setting true on an unset id stores 0 as present. Setting false on a present id drops
            // it. Setting the flag to its current state changes nothing.
            set { if (value == (_cardId == null)) _cardId = value ? this.CardId : (long?)null; }
        }
        private bool ShouldSerializeCardId() => CardIdSpecified;
        private void ResetCardId() => CardIdSpecified = false;
        
        /// <summary>
        /// This is an int, unlike the long card id. Values outside the int range cannot be held
        /// here.
        /// </summary>
        private int? _keynotePageId;

        /// <summary>
        /// TwosComplement writes a plain varint. Negative page ids would take ten bytes on the
        /// wire.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name = @"keynotePageId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int KeynotePageId
        {
            get { return _keynotePageId ?? default(int); }
            set { _keynotePageId = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool KeynotePageIdSpecified
        {
            get { return _keynotePageId != null; }
            // Follows the same on/off rule as CardIdSpecified, storing 0 when switched on from
            // unset.
            set { if (value == (_keynotePageId == null)) _keynotePageId = value ? this.KeynotePageId : (int?)null; }
        }
        private bool ShouldSerializeKeynotePageId() => KeynotePageIdSpecified;
        private void ResetKeynotePageId() => KeynotePageIdSpecified = false;

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
