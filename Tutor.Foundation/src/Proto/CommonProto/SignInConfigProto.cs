/*
 * Defines a protobuf-net message with two optional booleans: open (field 1) and rankSupported
 * (field 2). A nullable backing field gives each flag three states (absent, false, true), while
 * the public property folds absent into false. The Specified properties and the ShouldSerialize
 * methods keep an unset flag off the wire, whereas an explicit false is still written.
 */
using System;

namespace Tutor.Foundation.Proto.CommonProto
{
    [Serializable, global::ProtoBuf.ProtoContract(Name = @"SignInConfigProto")]
    public class SignInConfigProto : global::ProtoBuf.IExtensible
    {
        private bool? _open;

        /// <summary>
        /// The Default format encodes a bool as a varint of 0 or 1.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name = @"open", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool Open
        {
            // Returns false both when the flag is absent and when it was sent as false.
            get => _open ?? default(bool);
            set => _open = value;
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool OpenSpecified
        {
            get => _open != null;
            // Setting true on an unset flag stores false as a present value. It does not store
            // true.
            set { if (value == (_open == null)) _open = value ? this.Open : (bool?)null; }
        }

        private bool ShouldSerializeOpen() { return OpenSpecified; }
        private void ResetOpen() { OpenSpecified = false; }
        
        /// <summary>
        /// This is independent of _open. A sender may supply one without the other.
        /// </summary>
        private bool? _rankSupported;

        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name = @"rankSupported", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool RankSupported
        {
            get => _rankSupported ?? default(bool);
            set => _rankSupported = value;
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool RankSupportedSpecified
        {
            get => _rankSupported != null;
            set { if (value == (_rankSupported == null)) _rankSupported = value ? this.RankSupported : (bool?)null; }
        }
        private bool ShouldSerializeRankSupported() { return RankSupportedSpecified; }
        private void ResetRankSupported() { RankSupportedSpecified = false; }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
