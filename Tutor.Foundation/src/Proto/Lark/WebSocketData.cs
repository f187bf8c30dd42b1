/*
 * Defines a protobuf-net message for WebSocket traffic: a required type tag of HEAD or ENTRY, plus
 * optional nested Header and Entry messages. Unknown fields are kept in an extension object.
 */
using System;
using ProtoBuf;
using System.ComponentModel;

namespace Tutor.Foundation.Proto.Lark
{
    [Serializable, ProtoContract(Name = @"WebSocketData")]
    public class WebSocketData : IExtensible
    {
          private WebSocketData.DataType _type;
        private Header _header;
        private Entry _entry;
        private IExtension extensionObject;

          public WebSocketData() {}

        /// <summary>
        /// Field 1 is required, so it is written even when it holds its default value.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"type", DataFormat = DataFormat.TwosComplement)]
        public WebSocketData.DataType Type
        {
          get { return _type; }
          set { _type = value; }
        }
        /// <summary>
        /// With DefaultValue(null), a null Header or Entry is left out of the encoded bytes.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = @"header", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public Header Header
        {
          get { return _header; }
          set { _header = value; }
        }
        [ProtoMember(3, IsRequired = false, Name = @"entry", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public Entry Entry
        {
          get { return _entry; }
          set { _entry = value; }
        }
        /// <summary>
        /// Creates the extension store only when createIfMissing is true; it holds undeclared
        /// fields so they survive a round trip.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        [global::ProtoBuf.ProtoContract(Name=@"DataType")]
        public enum DataType
        {
            
            /// <summary>
            /// These wire numbers are part of the encoded format, so renumbering them breaks
            /// existing data.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"HEAD", Value=1)]
            HEAD = 1,
            
            [global::ProtoBuf.ProtoEnum(Name=@"ENTRY", Value=2)]
            ENTRY = 2
        }
    
    }
}
