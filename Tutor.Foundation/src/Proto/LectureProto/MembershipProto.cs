/*
 * A protobuf-net message with two optional fields: a flag at tag 1 and a 32-bit count at tag 2.
 * Each value is kept in a nullable backing field, so a field that was never set can be told apart
 * from false or zero. The getter falls back to the type's default, the Specified property reports
 * or changes whether a value is present, and the ShouldSerialize and Reset methods let the
 * serializer leave out or clear an absent field. Fields with unknown tags are kept in the
 * extension object, so they survive a round trip.
 */
using ProtoBuf;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Tutor.Foundation.Proto.LectureProto
{
	[Serializable, ProtoContract(Name=@"MembershipProto")]
	public class MembershipProto : IExtensible
	{
		public MembershipProto() {}
		
		private bool? _teacherInRoom;
		[ProtoMember(1, IsRequired = false, Name=@"teacher_in_room", DataFormat = DataFormat.Default)]
		public bool TeacherInRoom
		{
			get { return _teacherInRoom ?? default(bool); }
			set { _teacherInRoom = value; }
		}
		[XmlIgnore]
        [Browsable(false)]
		public bool TeacherInRoomSpecified
		{
            get { return _teacherInRoom != null; }
			set
			{
                // Acts only when the requested presence differs from the current one. Turning it
                // on for an unset field stores false, which is what the getter already returned.
                // Turning it off clears the value, so ShouldSerializeTeacherInRoom then skips tag
                // 1.
                if (value == (_teacherInRoom == null))
					_teacherInRoom = value ? TeacherInRoom : (bool?)null;
			}
		}
		private bool ShouldSerializeTeacherInRoom() { return TeacherInRoomSpecified; }
		private void ResetTeacherInRoom() { TeacherInRoomSpecified = false; }
        private int? _userCount;
        /// <summary>
        /// TwosComplement writes the count as a plain signed varint rather than zigzag, so a
        /// negative value takes ten bytes on the wire.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name=@"user_count", DataFormat = DataFormat.TwosComplement)]
        public int UserCount
        {
            get { return _userCount ?? default(int); }
            set { _userCount = value; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool UserCountSpecified
        {
            get { return _userCount != null; }
            set
            {
                if (value == (_userCount == null))
                    _userCount = value ? UserCount : (int?)null;
            }
        }
        private bool ShouldSerializeUserCount() { return UserCountSpecified; }
        private void ResetUserCount() { UserCountSpecified = false; }
		private ProtoBuf.IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
    
}
