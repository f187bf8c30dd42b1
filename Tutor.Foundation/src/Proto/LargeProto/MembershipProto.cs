/*
 * Holds a protobuf-net message with two optional fields: a teacher-in-room flag and a user count.
 * Each value lives in a nullable field where null means unset, and the property then reads false
 * or 0. The Specified flag and the ShouldSerialize hook test that same null, so only fields that
 * were set are written.
 */
using Tutor.Foundation.Proto.Interface;

namespace Tutor.Foundation.Proto.LargeProto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MembershipProto")]
  public class MembershipProto : global::ProtoBuf.IExtensible, IMembershipProto
  {
    private bool? _teacherInRoom;
    private int? _userCount;
    
    public MembershipProto() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"teacher_in_room", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool TeacherInRoom
    {
      get { return _teacherInRoom ?? default(bool); }
      set { _teacherInRoom = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool TeacherInRoomSpecified
    {
      get { return _teacherInRoom != null; }
      // Acts only when asked to change state. True on an unset field stores the current fallback,
      // false, and false on a set field clears it to null. Setting true again leaves a stored true
      // as it is.
      set { if (value == (_teacherInRoom == null)) _teacherInRoom = value ? this.TeacherInRoom : (bool?)null; }
    }
    private bool ShouldSerializeTeacherInRoom() { return TeacherInRoomSpecified; }
    private void ResetTeacherInRoom() { TeacherInRoomSpecified = false; }
    
    /// <summary>
    /// Encoded as a plain varint, so a negative count costs ten bytes on the wire.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"user_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int UserCount
    {
      get { return _userCount ?? default(int); }
      set { _userCount = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool UserCountSpecified
    {
      get { return _userCount != null; }
      set { if (value == (_userCount == null)) _userCount = value ? this.UserCount : (int?)null; }
    }
    private bool ShouldSerializeUserCount() { return UserCountSpecified; }
    private void ResetUserCount() { UserCountSpecified = false; }
    
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
