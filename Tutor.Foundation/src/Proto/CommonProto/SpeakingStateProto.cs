/*
 * Defines a protobuf-net message for a card's state. It holds an optional int state (field 1), an
 * optional card id (field 2), an optional available flag (field 3) and an optional nested BizProto
 * (field 4). The three scalar fields use nullable storage with Specified flags and ShouldSerialize
 * checks, so only the ones that were set are written. The nested message has no flag, and null
 * means absent. Status is a typed view over State and is not itself serialized, because it has no
 * ProtoMember attribute.
 */
using System;

namespace Tutor.Foundation.Proto.CommonProto
{
    [Serializable, global::ProtoBuf.ProtoContract(Name = @"SpeakingStateProto")]
    [ProtoLogging("CardId", "State", "Available")]
    public class SpeakingStateProto : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// All backing fields are declared together here and start null, so a new instance has
        /// every field absent.
        /// </summary>
        private int? _state;
        private long? _cardId;
        private bool? _available;
        /// <summary>
        /// This reference field gets no Specified or ShouldSerialize pair. Presence is simply
        /// whether it is non-null.
        /// </summary>
        private BizProto _rankBiz;
        private global::ProtoBuf.IExtension extensionObject;
        public SpeakingStateProto() { }

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int State
        {
            get { return _state ?? default(int); }
            set { _state = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool StateSpecified
        {
            get { return _state != null; }
            // Switching the flag on from unset stores a present 0. Switching it off clears the
            // state.
            set { if (value == (_state == null)) _state = value ? this.State : (int?)null; }
        }
        private bool ShouldSerializeState() { return StateSpecified; }
        private void ResetState() { StateSpecified = false; }

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"cardId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
            set { if (value == (_cardId == null)) _cardId = value ? this.CardId : (long?)null; }
        }
        private bool ShouldSerializeCardId() { return CardIdSpecified; }
        private void ResetCardId() { CardIdSpecified = false; }
        
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name = @"available", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool Available
        {
            get { return _available ?? default(bool); }
            set { _available = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool AvailableSpecified
        {
            get { return _available != null; }
            // An unset flag switched on becomes a present false, not true.
            set { if (value == (_available == null)) _available = value ? this.Available : (bool?)null; }
        }
        private bool ShouldSerializeAvailable() { return AvailableSpecified; }
        private void ResetAvailable() { AvailableSpecified = false; }

        /// <summary>
        /// DefaultValue(null) marks null as the default for this member.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name = @"rankBiz", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public BizProto RankBiz
        {
            get { return _rankBiz; }
            set { _rankBiz = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// Casts the raw int with no range check. An absent state gives the enum value 0, and any
        /// unknown number passes through as an undefined enum value.
        /// </summary>
        public SpeakingCardStatus Status { get => (SpeakingCardStatus)State; }
    }
}
