/*
 * Records two optional flags for a teacher, camera available and video sending, as protobuf-net
 * fields 1 and 2, each with a nullable backing field so an unsent value differs from false. The
 * Specified properties and the ShouldSerialize/Reset methods, found by name, let the serializer
 * skip unset flags, while the plain getters report false for them.
 */
using System;
using System.ComponentModel;
using Tutor.Foundation.Util;
using ProtoBuf;
using Tutor.Foundation.Proto.Interface;

namespace Tutor.Foundation.Proto.SmallProto
{
  [global::ProtoBuf.ProtoContract(Name=@"TeacherInfoProto")]
  [global::System.Serializable]
  public partial class TeacherInfoProto : global::ProtoBuf.IExtensible, ITeacherInfo
  {
    public TeacherInfoProto() {}
    
    private bool? _cameraAvailable;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cameraAvailable", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool CameraAvailable
    {
      get { return _cameraAvailable ?? default(bool); }
      set { _cameraAvailable = value; }
    }
    /// <summary>
    /// Setting true on an unset flag stores false rather than leaving it null, so the field is then
    /// written as an explicit false; setting false clears it.
    /// </summary>
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool CameraAvailableSpecified
    {
      get { return this._cameraAvailable != null; }
      set { if (value == (this._cameraAvailable == null)) this._cameraAvailable = value ? this.CameraAvailable : (bool?)null; }
    }
    private bool ShouldSerializeCameraAvailable() { return CameraAvailableSpecified; }
    private void ResetCameraAvailable() { CameraAvailableSpecified = false; }

    private bool? _videoSending;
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
      get { return this._videoSending != null; }
      set { if (value == (this._videoSending == null)) this._videoSending = value ? this.VideoSending : (bool?)null; }
    }
    private bool ShouldSerializeVideoSending() { return VideoSendingSpecified; }
    private void ResetVideoSending() { VideoSendingSpecified = false; }
    /// <summary>
    /// Holds unknown fields that protobuf-net reads; GetExtensionObject creates it only when asked
    /// to.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

  }
}
