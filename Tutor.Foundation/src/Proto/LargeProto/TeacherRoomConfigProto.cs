/*
 * Wraps one optional shared room config as a protobuf-net message. The teacher enter result reads
 * this base config first when exposing its room config, and uses its own top-level config when
 * this is null.
 */
namespace Tutor.Foundation.Proto.LargeProto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TeacherRoomConfigProto")]
  public class TeacherRoomConfigProto : global::ProtoBuf.IExtensible
  {
    private RoomConfigProto _baseConfig;
    
    public TeacherRoomConfigProto() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"baseConfig", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public RoomConfigProto BaseConfig
    {
      get { return _baseConfig; }
      set { _baseConfig = value; }
    }
    
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
