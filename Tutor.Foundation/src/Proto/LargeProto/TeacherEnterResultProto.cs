/*
 * Bundles what a teacher receives on entering a room as a protobuf-net message: shared room
 * config, room info and a teacher-specific room config. All three are nullable nested messages
 * that are left out when null, and unknown wire fields are kept in the extension object.
 */
using Tutor.Foundation.Proto.Interface;

namespace Tutor.Foundation.Proto.LargeProto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TeacherEnterResultProto")]
  public class TeacherEnterResultProto : global::ProtoBuf.IExtensible, ITeacherEnterResultProto
  {
    private RoomConfigProto _roomConfig;
    private RoomInfoProto _roomInfo;
    private TeacherRoomConfigProto _teacherRoomConfig;
    
    public TeacherEnterResultProto() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"roomConfig", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public RoomConfigProto RoomConfig
    {
      get { return _roomConfig; }
      set { _roomConfig = value; }
    }
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"roomInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public RoomInfoProto RoomInfo
    {
      get { return _roomInfo; }
      set { _roomInfo = value; }
    }
    
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"teacherRoomConfig", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public TeacherRoomConfigProto TeacherRoomConfig
    {
      get { return _teacherRoomConfig; }
      set { _teacherRoomConfig = value; }
    }
    
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    /// <summary>
    /// Exposes the concrete room info through the interface and passes null through when none was
    /// received.
    /// </summary>
    IRoomInfoProto ITeacherEnterResultProto.RoomInfo => _roomInfo;

    /// <summary>
    /// Prefers the teacher room config's base config and falls back to the top-level room config.
    /// For example, a teacher room config without a base config still yields the top-level value,
    /// and the result is null only when neither is present.
    /// </summary>
    IRoomConfigProto ITeacherEnterResultProto.RoomConfig => _teacherRoomConfig?.BaseConfig ?? _roomConfig;
  }
  
}
