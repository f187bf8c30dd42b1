/*
 * Carries a single optional 64-bit start time as a protobuf-net message. The value is kept in a
 * nullable field, so an unset time reads as 0 but is left out when serialized.
 */
namespace Tutor.Foundation.Proto.LargeProto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StartClassProto"), ProtoLogging(new string[] { })]
  public class StartClassProto : global::ProtoBuf.IExtensible
  {
    private long? _startTime;
    
    public StartClassProto() {}
    
    // Encoded as a plain varint: a negative time would take ten bytes, and an unset time and 0 are
    // told apart only by StartTimeSpecified.
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"start_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long StartTime
    {
      get { return _startTime ?? default(long); }
      set { _startTime = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool StartTimeSpecified
    {
      get { return _startTime != null; }
      set { if (value == (_startTime == null)) _startTime = value ? this.StartTime : (long?)null; }
    }
    private bool ShouldSerializeStartTime() { return StartTimeSpecified; }
    private void ResetStartTime() { StartTimeSpecified = false; }
    
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
