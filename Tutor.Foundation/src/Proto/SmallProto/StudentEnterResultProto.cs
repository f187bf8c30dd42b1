/*
 * Groups room info, teacher info, the student's own state, a list of user entries and two room
 * configuration messages, one shared and one student-specific, into one protobuf-net message.
 * Plain properties read and write each field. The explicit IStudentEnterResultProto members pick
 * from the backing fields: RoomInfo returns field 1 directly, while RoomConfig prefers the
 * student-specific base config over the shared one. Unknown wire fields are kept in an extension
 * object.
 */
using System;
using System.ComponentModel;
using Tutor.Foundation.Util;
using ProtoBuf;
using System.Collections.Generic;
using Tutor.Foundation.Proto.Interface;

namespace Tutor.Foundation.Proto.SmallProto
{
  [global::ProtoBuf.ProtoContract(Name=@"StudentEnterResultProto")]
  [global::System.Serializable]
  public partial class StudentEnterResultProto : global::ProtoBuf.IExtensible, IStudentEnterResultProto
  {
    public StudentEnterResultProto() {}
    
    private RoomInfoProto _roomInfo;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"roomInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(RoomInfoProto))]
    public RoomInfoProto RoomInfo
    {
      get { return _roomInfo; }
      set { _roomInfo = value; }
    }

    private TeacherInfoProto _teacherInfo;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"teacherInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(TeacherInfoProto))]
    public TeacherInfoProto TeacherInfo
    {
      get { return _teacherInfo; }
      set { _teacherInfo = value; }
    }

    private StudentStateProto _studentState;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"studentState", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(StudentStateProto))]
    public StudentStateProto StudentState
    {
      get { return _studentState; }
      set { _studentState = value; }
    }

    /// <summary>
    /// Repeated field 4 begins as an empty list, so deserialized entries are appended to it and a
    /// message without any entries yields an empty list rather than null.
    /// </summary>
    private List<UserEntryProto> _student = new List<UserEntryProto>();
    [global::ProtoBuf.ProtoMember(4, Name=@"student", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<UserEntryProto> Student
    {
      get { return _student; }
      set { this._student = value; }
    }

    private RoomConfigProto _roomConfig;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"roomConfig", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(RoomConfigProto))]
    public RoomConfigProto RoomConfig
    {
      get { return _roomConfig; }
      set { _roomConfig = value; }
    }

    private StudentRoomConfigProto _studentRoomConfig;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"studentRoomConfig", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(StudentRoomConfigProto))]
    public StudentRoomConfigProto StudentRoomConfig
    {
      get { return _studentRoomConfig; }
      set { _studentRoomConfig = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;

    #region IStudentEnterResultProto Members

    IRoomInfoProto IStudentEnterResultProto.RoomInfo
    {
      get { return this._roomInfo; }
    }

    /// <summary>
    /// Returns StudentRoomConfig's BaseConfig when that message and its BaseConfig are both
    /// non-null, else falls back to RoomConfig; e.g. with only field 5 sent the result is
    /// RoomConfig, and with neither field sent it is null.
    /// </summary>
    IRoomConfigProto IStudentEnterResultProto.RoomConfig
    {
        get { return this._studentRoomConfig?.BaseConfig ?? this._roomConfig; }
    }

    #endregion

    /// <summary>
    /// protobuf-net keeps unknown fields in extensionObject and creates that holder only when
    /// createIfMissing is true.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
