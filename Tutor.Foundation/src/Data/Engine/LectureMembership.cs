/*
 * Wraps a membership proto and exposes the teacher-in-room flag and the user count as read-write
 * properties stored directly in the proto.
 */
using Tutor.Foundation.Proto.LectureProto;

namespace Tutor.Foundation.Data.Engine
{
    public class LectureMembership
    {
        private MembershipProto _protoData;

        public MembershipProto ProtoData
        {
            // Created on first read, so the properties never see a null proto, even after
            // ProtoData has been set to null.
            get { return _protoData ?? (_protoData = new MembershipProto()); }
            set { _protoData = value; }
        }

        public bool TeacherInRoom
        {
            get
            {
                return ProtoData.TeacherInRoom;
            }
            set
            {
                ProtoData.TeacherInRoom = value;
            }
        }

        public int UserCount
        {
            get
            {
                return ProtoData.UserCount;
            }
            set
            {
                ProtoData.UserCount = value;
            }
        }
    }
}
