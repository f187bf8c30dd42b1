/*
 * Holds a protobuf-net message with two optional fields: a downgrade flag (field 1) and a message
 * text (field 2). Each field is stored in a nullable backing value, so an unset field can be told
 * apart from one set to false or to an empty string. The Specified properties and the
 * ShouldSerialize/Reset pairs read and change only that presence. Unknown fields are kept in the
 * extension object.
 */
using ProtoBuf;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Tutor.Foundation.Proto.CommonProto
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PageStateDowngradeProto")]
    public partial class PageStateDowngradeProto : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Null means field 1 was never set; the public getter still reports false in that case.
        /// </summary>
        private bool? _downgrade;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"downgrade", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool Downgrade
        {
            get { return _downgrade ?? default(bool); }
            set { _downgrade = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool DowngradeSpecified
        {
            get { return _downgrade != null; }
            set
            {
                // Changes only when presence flips. For example, setting true while unset stores
                // false, so an explicit false is then written, and setting false clears the value
                // back to null.
                if (value == (_downgrade == null))
                    _downgrade = value ? this.Downgrade : (bool?)null;
            }
        }
        /// <summary>
        /// protobuf-net looks up this ShouldSerialize/Reset naming pattern, so an unset field is
        /// left out of the output.
        /// </summary>
        private bool ShouldSerializeDowngrade() { return DowngradeSpecified; }
        private void ResetDowngrade() { DowngradeSpecified = false; }

        private string _message;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"message", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Message
        {
            // Unset reads as an empty string, so use MessageSpecified to tell it apart from a real
            // empty message.
            get { return _message ?? ""; }
            set { _message = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool MessageSpecified
        {
            get { return _message != null; }
            set
            {
                if (value == (_message == null))
                    _message = value ? this.Message : (string)null;
            }
        }
        private bool ShouldSerializeMessage() { return MessageSpecified; }
        private void ResetMessage() { MessageSpecified = false; }

        /// <summary>
        /// protobuf-net creates this on demand and uses it to hold unknown fields.
        /// </summary>
        private IExtension extensionObject;
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
