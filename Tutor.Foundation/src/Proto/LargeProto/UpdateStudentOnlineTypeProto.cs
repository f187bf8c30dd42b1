/*
 * Carries one optional backstage flag as a protobuf-net message. The flag sits in a nullable field
 * that reads as false when unset and is written only once it has been set.
 */
namespace Tutor.Foundation.Proto.LargeProto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UpdateStudentOnlineTypeProto")]
  public class UpdateStudentOnlineTypeProto : global::ProtoBuf.IExtensible
  {
    private bool? _onBackstage;
    
    public UpdateStudentOnlineTypeProto() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"onBackstage", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool OnBackstage
    {
      get { return _onBackstage ?? default(bool); }
      set { _onBackstage = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool OnBackstageSpecified
    {
      get { return _onBackstage != null; }
      // Setting true on an unset flag stores an explicit false, so the message then sends false
      // instead of leaving the field out. Setting false clears it.
      set { if (value == (_onBackstage == null)) _onBackstage = value ? this.OnBackstage : (bool?)null; }
    }
    private bool ShouldSerializeOnBackstage() { return OnBackstageSpecified; }
    private void ResetOnBackstage() { OnBackstageSpecified = false; }
    
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
