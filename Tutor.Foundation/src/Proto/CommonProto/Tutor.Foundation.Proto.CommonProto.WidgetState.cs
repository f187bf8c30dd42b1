/*
 * Holds a protobuf-net message that carries a widget's state as a key (field 1) plus opaque bytes
 * (field 2). XiaoSpeakingWidgetState turns those bytes into a state object, but only when the key
 * is the XiaoSpeaking widget key. It decodes them as UTF-8 text and then parses that text as JSON.
 */
using ProtoBuf;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Tutor.Foundation.Proto.CommonProto
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"WidgetStateProto")]
    public partial class WidgetStateProto : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Stays null until it is assigned or read from the wire; there is no default key.
        /// </summary>
        private Tutor.Foundation.Proto.CommonProto.WidgetKeyProto _key;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"key", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public Tutor.Foundation.Proto.CommonProto.WidgetKeyProto Key
        {
            get { return _key; }
            set { _key = value; }
        }

        private byte[] _data;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"data", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public byte[] Data
        {
            get { return _data; }
            set { _data = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool DataSpecified
        {
            get { return _data != null; }
            set
            {
                // Setting true when the array is null keeps it null, since Data has no fallback.
                // Setting false discards a present array, so it is not serialized.
                if (value == (_data == null))
                    _data = value ? this.Data : (byte[])null;
            }
        }
        private bool ShouldSerializeData() { return DataSpecified; }
        private void ResetData() { DataSpecified = false; }

        private IExtension extensionObject;
        /// <summary>
        /// protobuf-net stores fields it does not recognise here.
        /// </summary>
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        
        /// <summary>
        /// 获取小思口语的状态
        /// </summary>
        public Json.XiaoSpeakingWidgetStateVo XiaoSpeakingWidgetState()
        {
            // Calls Equals on Key, so a state with no key cannot be queried.
            if (Key.Equals(Util.WidgetHelper.XiaoSpeakingWidgetKey))
            {
                // The bytes are expected to be UTF-8 JSON for XiaoSpeakingWidgetStateVo, and a
                // null payload makes GetString throw.
                return Json.JsonHelper.StringToObject<Json.XiaoSpeakingWidgetStateVo>(System.Text.Encoding.UTF8.GetString(Data));
            }
            // Null signals that the state belongs to some other widget.
            return null;
        }
    }
}
