/*
 * Bundles the state a student receives on entering a room into one protobuf-net message: room
 * config and info, teacher info and student state, a repeated list of student entries, a single
 * team info, style state and a student-specific room config. Nested messages are nullable and are
 * omitted when null, and the student list starts empty. Through IStudentEnterResultProto the
 * message offers a merged room config, which prefers the base config inside the student room
 * config and falls back to the top-level one.
 */
using System.Collections.Generic;
using Tutor.Foundation.Proto.Interface;

namespace Tutor.Foundation.Proto.LargeProto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StudentEnterResultProto")]
  public class StudentEnterResultProto : global::ProtoBuf.IExtensible, IStudentEnterResultProto
  {
    private RoomConfigProto _roomConfig;
    private RoomInfoProto _roomInfo;
    private TeacherInfoProto _teacherInfo;
    private StudentStateProto _studentState;
    /// <summary>
    /// Starts empty, so the deserializer appends received entries here and callers can add entries
    /// without a null check.
    /// </summary>
    private List<UserEntryProto> _student = new List<UserEntryProto>();
    private TeamInfoProto _teamInfo;
    private UserStyleStateProto _userStyleState;
    private StudentRoomConfigProto _studentRoomConfig;
    
    public StudentEnterResultProto() {}
    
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
    
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"teacherInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public TeacherInfoProto TeacherInfo
    {
      get { return _teacherInfo; }
      set { _teacherInfo = value; }
    }
    
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"studentState", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public StudentStateProto StudentState
    {
      get { return _studentState; }
      set { _studentState = value; }
    }
    
    /// <summary>
    /// Repeated tag 5: each UserEntryProto is written as a separate record, so an empty list writes
    /// nothing.
    /// </summary>
    [global::ProtoBuf.ProtoMember(5, Name=@"student", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<UserEntryProto> Student
    {
      get { return _student; }
      set { _student = value; }
    }
  
    /// <summary>
    /// Team info here is a single message under tag 6, while the mentor result uses a list under
    /// tag 3, so the two layouts do not match on the wire.
    /// </summary>
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"teamInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public TeamInfoProto TeamInfo
    {
      get { return _teamInfo; }
      set { _teamInfo = value; }
    }
    
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"userStyleState", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public UserStyleStateProto UserStyleState
    {
      get { return _userStyleState; }
      set { _userStyleState = value; }
    }
    
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"studentRoomConfig", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public StudentRoomConfigProto StudentRoomConfig
    {
      get { return _studentRoomConfig; }
      set { _studentRoomConfig = value; }
    }
    
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    IRoomInfoProto IStudentEnterResultProto.RoomInfo => _roomInfo;

    /// <summary>
    /// Picks the student room config's base config when it is present, else the top-level room
    /// config. A student room config with no base config still falls back to the top-level value,
    /// and null comes back only when both are missing.
    /// </summary>
    IRoomConfigProto IStudentEnterResultProto.RoomConfig => _studentRoomConfig?.BaseConfig ?? _roomConfig;
  }  
  
}
