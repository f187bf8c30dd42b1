/*
 * Reports whether the teacher's camera is available and whether video is being sent, as a
 * protobuf-net message implementing ITeacherInfo. Both values are nullable bools read as false
 * when unset. Their Specified flags tell an unset value from an explicit false and decide what
 * gets written.
 */
using Tutor.Foundation.Proto.Interface;

namespace Tutor.Foundation.Proto.LargeProto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TeacherInfoProto")]
  public class TeacherInfoProto : global::ProtoBuf.IExtensible, ITeacherInfo
  {
    private bool? _cameraAvailable;
    private bool? _videoSending;
    
    public TeacherInfoProto() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cameraAvailable", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool CameraAvailable
    {
      // Reads false both when unset and when explicitly false; check CameraAvailableSpecified to
      // tell them apart.
      get { return _cameraAvailable ?? default(bool); }
      set { _cameraAvailable = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool CameraAvailableSpecified
    {
      get { return _cameraAvailable != null; }
      // True on an unset field stores false as an explicit value, and false on a set field clears
      // it; any other call changes nothing.
      set { if (value == (_cameraAvailable == null)) _cameraAvailable = value ? this.CameraAvailable : (bool?)null; }
    }
    private bool ShouldSerializeCameraAvailable() { return CameraAvailableSpecified; }
    private void ResetCameraAvailable() { CameraAvailableSpecified = false; }
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"videoSending", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool VideoSending
    {
      get { return _videoSending ?? default(bool); }
      set { _videoSending = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool VideoSendingSpecified
    {
      get { return _videoSending != null; }
      set { if (value == (_videoSending == null)) _videoSending = value ? this.VideoSending : (bool?)null; }
    }
    /// <summary>
    /// protobuf-net checks this hook by name before writing tag 2, so an unset value is skipped.
    /// </summary>
    private bool ShouldSerializeVideoSending() { return VideoSendingSpecified; }
    private void ResetVideoSending() { VideoSendingSpecified = false; }
    
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
