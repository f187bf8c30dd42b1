/*
 * Reports playback state as a protobuf message with optional state, type, progress and a
 * teacher-camera permission flag. Each is held in a nullable field, so unset values are omitted on
 * write and read back as their defaults. Two unserialized read-only properties reinterpret the raw
 * state and type integers as enums for callers.
 */
using ProtoBuf;
using Tutor.Foundation.Proto;

namespace Tutor.Foundation.Proto.CommonProto
{
  [global::System.Serializable, ProtoContract(Name=@"PlayingStateProto")]
  [ProtoLogging(new string[] { "Status" })]
  public class PlayingStateProto : IExtensible
  {
		public PlayingStateProto() {}
		
    private int? _state;
    [ProtoMember(1, IsRequired = false, Name=@"state", DataFormat = DataFormat.TwosComplement)]
    public int State
    {
      get { return _state ?? default(int); }
      set { _state = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool StateSpecified
    {
      get { return _state != null; }
      set { if (value == (_state == null)) _state = value ? this.State : (int?)null; }
    }
    private bool ShouldSerializeState() { return StateSpecified; }
    private void ResetState() { StateSpecified = false; }

    private int? _type;
    [ProtoMember(2, IsRequired = false, Name=@"type", DataFormat = DataFormat.TwosComplement)]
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

    // Progress is 64-bit. With TwosComplement a negative value takes ten bytes on the wire, the
    // same as for the int fields.
    private long? _progress;
    [ProtoMember(3, IsRequired = false, Name=@"progress", DataFormat = DataFormat.TwosComplement)]
    public long Progress
    {
      get { return _progress ?? default(long); }
      set { _progress = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool ProgressSpecified
    {
      get { return _progress != null; }
      set { if (value == (_progress == null)) _progress = value ? this.Progress : (long?)null; }
    }
    private bool ShouldSerializeProgress() { return ProgressSpecified; }
    private void ResetProgress() { ProgressSpecified = false; }

    private bool? _allowPlayTeacherCamera;
    [ProtoMember(4, IsRequired = false, Name=@"allowPlayTeacherCamera", DataFormat = DataFormat.Default)]
    public bool AllowPlayTeacherCamera
    {
      get { return _allowPlayTeacherCamera ?? default(bool); }
      set { _allowPlayTeacherCamera = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool AllowPlayTeacherCameraSpecified
    {
      get { return _allowPlayTeacherCamera != null; }
      // Uses the same presence rule as the other fields: true on an unset flag makes it a present
      // false, and false removes it.
      set { if (value == (_allowPlayTeacherCamera == null)) _allowPlayTeacherCamera = value ? this.AllowPlayTeacherCamera : (bool?)null; }
    }
    private bool ShouldSerializeAllowPlayTeacherCamera() { return AllowPlayTeacherCameraSpecified; }
    private void ResetAllowPlayTeacherCamera() { AllowPlayTeacherCameraSpecified = false; }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    // Casts without validation. An unset State gives the enum value for 0, and any integer the
    // peer sends becomes an enum value even if no member names it.
    public PlayVideoStatus Status
    {
      get { return (PlayVideoStatus)this.State; }
    }
    // Has no ProtoMember attribute, so it is never serialized. It only reads Type, and an unset
    // Type maps to 0.
    public PlayingType PlayingType
    {
      get { return (PlayingType)this.Type; }
    }
  }
}
