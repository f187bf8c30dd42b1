/*
 * Defines three protobuf-net messages: an empty resume request, a resume result with a required
 * integer code and an optional 64-bit resume time, and a VodInfoProto with a required pausing flag
 * and media duration. Optional values keep nullable backing fields that read as 0 when absent.
 * Each class keeps an extension object so that unknown fields survive a round trip.
 */
namespace Tutor.Foundation.Proto.TutorProto {
  #region Messages

  /// <summary>
  /// The request has no fields of its own, so it serialises to zero bytes unless extension fields
  /// were attached to it.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ResumeProto")]
  public class ResumeProto : global::ProtoBuf.IExtensible
  {
    public ResumeProto() {}

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ResumeResultProto")]
  public class ResumeResultProto : global::ProtoBuf.IExtensible
  {
    public ResumeResultProto() {}
    
    /// <summary>
    /// Result is required, so the code is written even when it is 0. No meaning is attached to
    /// particular values here.
    /// </summary>
    private int _result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Result
    {
      get { return _result; }
      set { _result = value; }
    }
    private long? _resumeTime;
    /// <summary>
    /// This is an optional 64-bit value. ResumeTime reads 0 when absent, so use ResumeTimeSpecified
    /// to tell a real 0 from a missing one.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"resume_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long ResumeTime
    {
      get { return _resumeTime ?? default(long); }
      set { _resumeTime = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool ResumeTimeSpecified
    {
      get { return _resumeTime != null; }
      // Enabling an absent time stores 0 so that it is then written. Disabling clears it back to
      // null.
      set { if (value == (_resumeTime == null)) _resumeTime = value ? this.ResumeTime : (long?)null; }
    }
    private bool ShouldSerializeResumeTime() { return ResumeTimeSpecified; }
    private void ResetResumeTime() { ResumeTimeSpecified = false; }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"VodInfoProto")]
  public class VodInfoProto : global::ProtoBuf.IExtensible
  {
    public VodInfoProto() {}
    
    /// <summary>
    /// Both VodInfoProto fields are required and not nullable, so a fresh instance sends Pausing as
    /// false and MediaDuration as 0 rather than leaving them out.
    /// </summary>
    private bool _pausing;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"pausing", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool Pausing
    {
      get { return _pausing; }
      set { _pausing = value; }
    }
    private long _mediaDuration;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"media_duration", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long MediaDuration
    {
      get { return _mediaDuration; }
      set { _mediaDuration = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  #endregion
  
}
#pragma warning restore CS0612, CS0618, CS1591, CS3021
