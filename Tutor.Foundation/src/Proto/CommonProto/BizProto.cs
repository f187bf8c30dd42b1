/*
 * Holds a typed payload as a protobuf message with four optional fields: an integer type, a string
 * key, raw bytes and an extra string. Every field keeps a nullable backing value so presence is
 * tracked separately from content. The serializer finds the ShouldSerialize methods by name and
 * uses them to skip fields never assigned.
 */
using ProtoBuf;

namespace Tutor.Foundation.Proto.CommonProto
{
  [global::System.Serializable, ProtoContract(Name=@"BizProto")]
  public class BizProto : IExtensible
  {
		public BizProto() {}
		
    private int? _type;
    [ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = DataFormat.TwosComplement)]
    public int Type
    {
      get { return _type ?? default(int); }
      set { _type = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool TypeSpecified
    {
      get { return _type != null; }
      set { if (value == (_type == null)) _type = value ? this.Type : (int?)null; }
    }
    private bool ShouldSerializeType() { return TypeSpecified; }
    private void ResetType() { TypeSpecified = false; }

    private string _key;
    [ProtoMember(2, IsRequired = false, Name=@"key", DataFormat = DataFormat.Default)]
    public string Key
    {
      // An unset key reads as an empty string while KeySpecified stays false; assigning ""
      // explicitly makes it present and writes an empty string.
      get { return _key ?? ""; }
      set { _key = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool KeySpecified
    {
      get { return _key != null; }
      set { if (value == (_key == null)) _key = value ? this.Key : null; }
    }
    private bool ShouldSerializeKey() { return KeySpecified; }
    private void ResetKey() { KeySpecified = false; }

    private byte[] _data;
    [ProtoMember(3, IsRequired = false, Name=@"data", DataFormat = DataFormat.Default)]
    public byte[] Data
    {
      // Unlike the string fields, an unset payload reads as null, so callers must check
      // DataSpecified or null before using the array.
      get { return _data ?? null; }
      set { _data = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool DataSpecified
    {
      get { return _data != null; }
      // Setting this to true on an unset payload passes the getter's null back in, so the field
      // stays null and DataSpecified remains false.
      set { if (value == (_data == null)) _data = value ? this.Data : null; }
    }
    private bool ShouldSerializeData() { return DataSpecified; }
    private void ResetData() { DataSpecified = false; }

    private string _extraData;
    [ProtoMember(4, IsRequired = false, Name=@"extraData", DataFormat = DataFormat.Default)]
    public string ExtraData
    {
      get { return _extraData ?? ""; }
      set { _extraData = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool ExtraDataSpecified
    {
      get { return _extraData != null; }
      // Follows the same presence rule as the key: true on an unset value stores "", and false
      // discards any text.
      set { if (value == (_extraData == null)) _extraData = value ? this.ExtraData : null; }
    }
    private bool ShouldSerializeExtraData() { return ExtraDataSpecified; }
    private void ResetExtraData() { ExtraDataSpecified = false; }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
