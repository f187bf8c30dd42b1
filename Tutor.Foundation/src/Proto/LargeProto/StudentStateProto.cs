/*
 * Reports a student's on-mic, ban and backstage flags as a protobuf-net message. Each flag is a
 * nullable bool read as false when unset. Its Specified flag and ShouldSerialize hook share that
 * null test, so only flags that were set are written, and unknown fields are kept in the extension
 * object.
 */
namespace Tutor.Foundation.Proto.LargeProto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StudentStateProto")]
  public class StudentStateProto : global::ProtoBuf.IExtensible
  {
    private bool? _onMic;
    private bool? _ban;
    private bool? _onBackstage;
    
    public StudentStateProto() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"onMic", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool OnMic
    {
      get { return _onMic ?? default(bool); }
      set { _onMic = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool OnMicSpecified
    {
      get { return _onMic != null; }
      // Only changes state: turning it on for an unset flag stores false, turning it off clears it
      // to null, and repeating the current state does nothing.
      set { if (value == (_onMic == null)) _onMic = value ? this.OnMic : (bool?)null; }
    }
    private bool ShouldSerializeOnMic() { return OnMicSpecified; }
    private void ResetOnMic() { OnMicSpecified = false; }
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ban", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool Ban
    {
      get { return _ban ?? default(bool); }
      // Assigning false still marks the flag as set, so a receiver sees an explicit false rather
      // than an absent field.
      set { _ban = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool BanSpecified
    {
      get { return _ban != null; }
      set { if (value == (_ban == null)) _ban = value ? this.Ban : (bool?)null; }
    }
    private bool ShouldSerializeBan() { return BanSpecified; }
    private void ResetBan() { BanSpecified = false; }
    
    /// <summary>
    /// Uses tag 3 here, while the separate online-type update message carries a flag of the same
    /// name under tag 1.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"onBackstage", DataFormat = global::ProtoBuf.DataFormat.Default)]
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
      set { if (value == (_onBackstage == null)) _onBackstage = value ? this.OnBackstage : (bool?)null; }
    }
    private bool ShouldSerializeOnBackstage() { return OnBackstageSpecified; }
    private void ResetOnBackstage() { OnBackstageSpecified = false; }
    
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
