/*
 * Wraps a room proto and keeps a TutorialKeynoteInfo built around the proto's keynote.
 */
using Tutor.Foundation.Proto.TutorProto;
namespace Tutor.Foundation.Data.Engine
{
    public class TutorialRoomInfo
    {
        RoomInfoProto _protoData;

        public RoomInfoProto ProtoData
        {
            get
            {
                return _protoData;
            }
            set
            {
                // Rebuilds KeynoteInfo around the new proto's keynote, so ProtoData must be set
                // before KeynoteInfo is read, and a null value throws here. Replacing the proto's
                // KeynoteInfo later, or assigning KeynoteInfo directly, leaves the two out of
                // step.
                _protoData = value;
                KeynoteInfo = new TutorialKeynoteInfo { ProtoData = _protoData.KeynoteInfo};
            }
        }

        public long StartTime
        {
            get { return ProtoData.StartTime; }
            set { ProtoData.StartTime = value; }
        }

        public bool TeacherCameraAvailable
        {
            get { return ProtoData.TeacherCameraAvailable; }
            set { ProtoData.TeacherCameraAvailable = value; }
        }

        public bool TeacherVideoSending
        {
            get
            {
                return ProtoData.TeacherVideoSending;
            }
            set
            {
                ProtoData.TeacherVideoSending = value;
            }
        }

        public TutorialKeynoteInfo KeynoteInfo { get; set; }
    }
}
