/*
 * Carries two optional integers, a keynote page id and a count, as a protobuf-net message. Each
 * nullable backing field separates "never set" from an explicit zero. The paired Specified,
 * ShouldSerialize and Reset members expose that presence to the serializer, which writes a field
 * only when it has been assigned.
 */
using ProtoBuf;

namespace Tutor.Foundation.Proto.CommonProto
{
  [global::System.Serializable, ProtoContract(Name=@"AppBoxCreatePageProto")]
  public class AppBoxCreatePageProto : IExtensible
  {
		public AppBoxCreatePageProto() {}
		
    private int? _keynotePageId;
    [ProtoMember(1, IsRequired = false, Name=@"keynotePageId", DataFormat = DataFormat.TwosComplement)]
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
      // Acts only when the requested presence differs from the current one. On a fresh instance,
      // true stores the getter's default, so KeynotePageId becomes a present 0. False on a set
      // value clears it back to null.
      set { if (value == (_keynotePageId == null)) _keynotePageId = value ? this.KeynotePageId : (int?)null; }
    }
    private bool ShouldSerializeKeynotePageId() { return KeynotePageIdSpecified; }
    private void ResetKeynotePageId() { KeynotePageIdSpecified = false; }

    private int? _count;
    [ProtoMember(2, IsRequired = false, Name=@"count", DataFormat = DataFormat.TwosComplement)]
    public int Count
    {
      get { return _count ?? default(int); }
      set { _count = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool CountSpecified
    {
      get { return _count != null; }
      set { if (value == (_count == null)) _count = value ? this.Count : (int?)null; }
    }
    private bool ShouldSerializeCount() { return CountSpecified; }
    private void ResetCount() { CountSpecified = false; }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
