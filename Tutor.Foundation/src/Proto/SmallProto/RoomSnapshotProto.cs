/*
 * Groups room info, teacher info, room configuration and student room configuration with an
 * optional reset flag into one protobuf-net snapshot message under field numbers 1 to 5. Nested
 * messages are held by reference and are left off the wire while null. The flag keeps a nullable
 * backing field so an explicit false can be told apart from a flag that was never set. The class
 * also exposes its room info through the snapshot interface.
 */
namespace Tutor.Foundation.Proto.SmallProto {

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RoomSnapshotProto")]
  public class RoomSnapshotProto : global::ProtoBuf.IExtensible, Tutor.Foundation.Proto.Interface.IRoomSnapshotProto {
    public RoomSnapshotProto() {}
    
    private RoomInfoProto _roomInfo = null;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"roomInfo", DataFormat = ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public RoomInfoProto RoomInfo {
      get { return _roomInfo; }
      set { _roomInfo = value; }
    }
    private TeacherInfoProto _teacherInfo = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"teacherInfo", DataFormat = ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public TeacherInfoProto TeacherInfo {
      get { return _teacherInfo; }
      set { _teacherInfo = value; }
    }
    /// <summary>
    /// Null means the flag was never set or received. Reset still reads false in that case, so
    /// check ResetSpecified to tell the two apart.
    /// </summary>
    private bool? _reset = null;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"reset", DataFormat = ProtoBuf.DataFormat.Default)]
    public bool Reset {
      get { return _reset ?? false; }
      set { _reset = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool ResetSpecified {
      get { return _reset != null; }
      // This only acts when the requested state differs from the current one. Setting true on an
      // unset flag stores false, the getter's fallback, and setting false clears it back to null,
      // so repeating a set does nothing.
      set { if (value == (_reset == null)) _reset = value ? this.Reset : (bool?)null; }
    }
    private bool ShouldSerializeReset() { return ResetSpecified; }
    private void ResetReset() { ResetSpecified = false; }

    private RoomConfigProto _roomConfig = null;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"roomConfig", DataFormat = ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public RoomConfigProto RoomConfig {
      get { return _roomConfig; }
      set { _roomConfig = value; }
    }
    private StudentRoomConfigProto _studentRoomConfig = null;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"studentRoomConfig", DataFormat = ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public StudentRoomConfigProto StudentRoomConfig {
      get { return _studentRoomConfig; }
      set { _studentRoomConfig = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    /// <summary>
    /// This explicit interface member hands out the same RoomInfo object typed as the interface, so
    /// interface callers get null when no room info is present.
    /// </summary>
    Tutor.Foundation.Proto.Interface.IRoomInfoProto Tutor.Foundation.Proto.Interface.IRoomSnapshotProto.RoomInfo => RoomInfo;
  }
}
#pragma warning restore CS0612, CS0618, CS1591, CS3021
