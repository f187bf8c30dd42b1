/*
 * Describes mentor room settings as a protobuf-net message: a shared base room config plus two
 * optional switches for the mentor tool and for sending images. The base config is a nullable
 * nested message. Each switch is a nullable bool read as false when unset, and its Specified flag
 * and ShouldSerialize hook report whether it will be written.
 */
namespace Tutor.Foundation.Proto.LargeProto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MentorRoomConfigProto")]
  public class MentorRoomConfigProto : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Null means no base config was sent, and a null reference is not written back out.
    /// </summary>
    private RoomConfigProto _baseConfig;
    private bool? _openMentorTool;
    private bool? _openSendImage;
    
    public MentorRoomConfigProto() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"baseConfig", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public RoomConfigProto BaseConfig
    {
      get { return _baseConfig; }
      set { _baseConfig = value; }
    }
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"openMentorTool", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool OpenMentorTool
    {
      get { return _openMentorTool ?? default(bool); }
      set { _openMentorTool = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool OpenMentorToolSpecified
    {
      get { return _openMentorTool != null; }
      // Setting this to true on an unset switch records an explicit false, so the switch is then
      // sent as false rather than omitted. Setting it to false drops the value.
      set { if (value == (_openMentorTool == null)) _openMentorTool = value ? this.OpenMentorTool : (bool?)null; }
    }
    private bool ShouldSerializeOpenMentorTool() { return OpenMentorToolSpecified; }
    private void ResetOpenMentorTool() { OpenMentorToolSpecified = false; }
    
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"openSendImage", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool OpenSendImage
    {
      get { return _openSendImage ?? default(bool); }
      set { _openSendImage = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool OpenSendImageSpecified
    {
      get { return _openSendImage != null; }
      set { if (value == (_openSendImage == null)) _openSendImage = value ? this.OpenSendImage : (bool?)null; }
    }
    private bool ShouldSerializeOpenSendImage() { return OpenSendImageSpecified; }
    private void ResetOpenSendImage() { OpenSendImageSpecified = false; }
    
    /// <summary>
    /// Holds fields from the wire that this contract does not declare; it is created only when the
    /// serializer asks with createIfMissing.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
