/*
 * Groups room info, a student list message and two room configuration messages, one shared and one
 * teacher-specific, into a protobuf-net message. The explicit ITeacherEnterResultProto members
 * read the backing fields directly, and RoomConfig chooses between the two configs. Unknown wire
 * fields are kept in an extension object.
 */
using System;
using System.ComponentModel;
using Tutor.Foundation.Util;
using ProtoBuf;
using Tutor.Foundation.Proto.Interface;

namespace Tutor.Foundation.Proto.SmallProto
{
  [global::ProtoBuf.ProtoContract(Name=@"TeacherEnterResultProto")]
  [global::System.Serializable]
  public partial class TeacherEnterResultProto : global::ProtoBuf.IExtensible, ITeacherEnterResultProto
  {
    public TeacherEnterResultProto() {}
    
    private RoomInfoProto _roomInfo;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"roomInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(RoomInfoProto))]
    public RoomInfoProto RoomInfo
    {
      get { return _roomInfo; }
      set { _roomInfo = value; }
    }

    /// <summary>
    /// Students is a single sub-message, not a repeated field, so it stays null until it is set or
    /// read.
    /// </summary>
    private StudentInfoListProto _students;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"students", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(StudentInfoListProto))]
    public StudentInfoListProto Students
    {
      get { return _students; }
      set { _students = value; }
    }

    private RoomConfigProto _roomConfig;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"roomConfig", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(RoomConfigProto))]
    public RoomConfigProto RoomConfig
    {
      get { return _roomConfig; }
      set { _roomConfig = value; }
    }

    private TeacherRoomConfigProto _teacherRoomConfig;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"teacherRoomConfig", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(TeacherRoomConfigProto))]
    public TeacherRoomConfigProto TeacherRoomConfig
    {
      get { return _teacherRoomConfig; }
      set { _teacherRoomConfig = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;

    #region ITeacherEnterResultProto Members

    IRoomInfoProto ITeacherEnterResultProto.RoomInfo
    {
      get { return this._roomInfo; }
    }

    /// <summary>
    /// Prefers TeacherRoomConfig's BaseConfig and falls back to RoomConfig when the teacher config
    /// or its BaseConfig is null; e.g. with fields 3 and 4 both sent and a BaseConfig inside field
    /// 4, field 3 is ignored here, and with neither sent the result is null.
    /// </summary>
    IRoomConfigProto ITeacherEnterResultProto.RoomConfig
    {
        get { return this._teacherRoomConfig?.BaseConfig ?? this._roomConfig; }
    }

    #endregion

    /// <summary>
    /// Delegates to protobuf-net's helper, which creates the extension holder only when
    /// createIfMissing is true.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

  }
}
