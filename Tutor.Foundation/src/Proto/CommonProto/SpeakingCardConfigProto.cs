/*
 * Defines a protobuf-net message with two optional booleans: rankSupported (field 1) and
 * userInspiringOn (field 2). Each sits in a nullable field, so the receiver can tell "not sent"
 * from "sent as false" through the Specified properties, while the plain getters report false in
 * both cases. Each field is written only when its ShouldSerialize method returns true, that is,
 * when it has been set.
 */
using System;

namespace Tutor.Foundation.Proto.CommonProto
{
    [Serializable, global::ProtoBuf.ProtoContract(Name = @"SpeakingCardConfigProto")]
    public class SpeakingCardConfigProto : global::ProtoBuf.IExtensible
    {
        private bool? _rankSupported;

        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name = @"rankSupported", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool RankSupported
        {
            // Absent reads as false. Writing either true or false marks the flag present.
            get => _rankSupported ?? default(bool);
            set => _rankSupported = value;
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool RankSupportedSpecified
        {
            get => _rankSupported != null;
            // Marking the flag specified while it is unset stores a present false. Unmarking it
            // discards the value, even if that value was true.
            set { if (value == (_rankSupported == null)) _rankSupported = value ? this.RankSupported : (bool?)null; }
        }

        private bool ShouldSerializeRankSupported() { return RankSupportedSpecified; }
        private void ResetRankSupported() { RankSupportedSpecified = false; }
        
        /// <summary>
        /// This field number 2 is separate from the rankSupported in SignInConfigProto. Field
        /// numbers are scoped to each message.
        /// </summary>
        private bool? _userInspiringOn;

        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name = @"userInspiringOn", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool UserInspiringOn
        {
            get => _userInspiringOn ?? default(bool);
            set => _userInspiringOn = value;
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool UserInspiringOnSpecified
        {
            get { return _userInspiringOn != null; }
            // Follows the same rule: an unset flag switched on becomes a present false, and a
            // present one switched off becomes null.
            set { if (value == (_userInspiringOn == null)) _userInspiringOn = value ? this.UserInspiringOn : (bool?)null; }
        }
        private bool ShouldSerializeUserInspiringOn() { return UserInspiringOnSpecified; }
        private void ResetUserInspiringOn() { UserInspiringOnSpecified = false; }
        
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
