/*
 * Requests playback as a protobuf message with an optional integer type and a teacher-camera flag,
 * each tracked for presence so unassigned values are not written. A typed PlayingType wrapper
 * reads and writes the raw Type field.
 */
using ProtoBuf;

namespace Tutor.Foundation.Proto.CommonProto
{
  [global::System.Serializable, ProtoContract(Name=@"StartPlayingProto")]
  public class StartPlayingProto : IExtensible
  {
		public StartPlayingProto() {}
		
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

    private bool? _allowPlayTeacherCamera;
    [ProtoMember(2, IsRequired = false, Name=@"allowPlayTeacherCamera", DataFormat = DataFormat.Default)]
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
      // On an unset flag, true stores false as a present value so it is serialized; false clears
      // an existing value.
      set { if (value == (_allowPlayTeacherCamera == null)) _allowPlayTeacherCamera = value ? this.AllowPlayTeacherCamera : (bool?)null; }
    }
    private bool ShouldSerializeAllowPlayTeacherCamera() { return AllowPlayTeacherCameraSpecified; }
    private void ResetAllowPlayTeacherCamera() { AllowPlayTeacherCameraSpecified = false; }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    /// <summary>
    /// Not serialized itself; it forwards to Type, so assigning it also marks TypeSpecified true.
    /// For example, an enum member whose value is 2 stores Type = 2 and writes field 1.
    /// </summary>
    public PlayingType PlayingType
    {
      get { return (PlayingType)this.Type; }
      set { this.Type = (int)value; }
    }
  }
}
