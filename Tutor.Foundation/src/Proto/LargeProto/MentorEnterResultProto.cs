/*
 * Bundles what a mentor receives on entering a room into one protobuf-net message: shared room
 * config and info, a repeated list of team info, teacher info, student state and a mentor-specific
 * room config. Every nested message is a nullable reference that is left out of the output when
 * null. The team list starts empty, so callers can add to it without a null check. Extra fields
 * that are not in this contract survive a round trip through the extension object.
 */
using System.Collections.Generic;
using Tutor.Foundation.Proto.Interface;

namespace Tutor.Foundation.Proto.LargeProto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MentorEnterResultProto")]
  public class MentorEnterResultProto : global::ProtoBuf.IExtensible, IMentorEnterResultProto
  {
    private RoomConfigProto _roomConfig;
    private RoomInfoProto _roomInfo;
    /// <summary>
    /// Starts empty rather than null; on deserialization protobuf-net adds the received items to
    /// this list.
    /// </summary>
    private List<TeamInfoProto> _teamInfo = new List<TeamInfoProto>();
    private TeacherInfoProto _teacherInfo;
    private StudentStateProto _studentState;
    private MentorRoomConfigProto _mentorRoomConfig;
    
    public MentorEnterResultProto() {}
    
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
    
    /// <summary>
    /// Repeated field with no IsRequired or DefaultValue: each entry is written as its own tag 3
    /// record, and an empty list writes nothing.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, Name=@"teamInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<TeamInfoProto> TeamInfo
    {
      get { return _teamInfo; }
      set { _teamInfo = value; }
    }
  
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"teacherInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public TeacherInfoProto TeacherInfo
    {
      get { return _teacherInfo; }
      set { _teacherInfo = value; }
    }
    
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"studentState", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public StudentStateProto StudentState
    {
      get { return _studentState; }
      set { _studentState = value; }
    }
    
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"mentorRoomConfig", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public MentorRoomConfigProto MentorRoomConfig
    {
      get { return _mentorRoomConfig; }
      set { _mentorRoomConfig = value; }
    }
    
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    /// <summary>
    /// Exposes the concrete RoomInfoProto through the interface; missing room info comes back as
    /// null.
    /// </summary>
    IRoomInfoProto IMentorEnterResultProto.RoomInfo => _roomInfo;
  }
  
}
