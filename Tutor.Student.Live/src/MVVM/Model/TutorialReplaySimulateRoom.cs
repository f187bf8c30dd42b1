/*
 * Rebuilds a tutorial room's state during replay by applying proto messages to one
 * RoomSnapshotProto. It starts from a new snapshot with Reset set to false and applies every
 * message as soon as it comes, and a TutorRoomSnapshot message swaps in a whole new snapshot.
 * Every handler except the snapshot and room-info ones reads RoomSnapshot.RoomInfo, so a RoomInfo
 * must be present before they run. Teacher presence is tracked against the TeacherId given to the
 * constructor.
 */
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.Extension;
using Tutor.Foundation.Proto.Interface;
using Tutor.Foundation.Proto.TutorProto;
using Tutor.Logic.Message;

namespace Tutor.Student.MVVM.Model
{
    public class TutorialReplaySimulateRoom : SimulateRoom
    {
        /// <summary>
        /// Public setter, so callers as well as OnRoomSnapshot can swap the whole snapshot.
        /// </summary>
        public RoomSnapshotProto RoomSnapshot { get; set; }
        public int TeacherId { get; set; }

        public TutorialReplaySimulateRoom(int teacherId) {
            TeacherId = teacherId;
            RoomSnapshot = new RoomSnapshotProto {Reset = false};
        }

        public RoomSnapshotProto ResultRoomSnapshot()
        {
            return RoomSnapshot;
        }

        public override void OnProtoMessage(ProtoMessage message)
        {
            var proto = message.ProtoTuple.Proto;
            switch (message.CommandType)
            {
                case CommandType.TutorRoomSnapshot:
                    OnRoomSnapshot((RoomSnapshotProto)proto);
                    break;
                case CommandType.RoomInfo:
                    OnRoomInfo((RoomInfoProto)proto);
                    break;
                case CommandType.PageTo:
                    OnPageTo((PageToProto)proto);
                    break;
                case CommandType.MemberShip:
                    OnMembership((MembershipProto) proto);
                    break;
                case CommandType.StartClass:
                    OnStartClass((StartClassProto)proto);
                    break;
                case CommandType.InsertPageAfter:
                    OnInsertPageAfter((InsertPageAfterProto)proto);
                    break;
                case CommandType.Stroke:
                    OnStroke((StrokeProto)proto);
                    break;
                case CommandType.StartExercise:
                    OnStartExercise();
                    break;
                case CommandType.EndExercise:
                    OnEndExercise();
                    break;
                case CommandType.UpdateSection:
                    OnUpdateSection((UpdateSectionProto)proto);
                    break;
                case CommandType.OpenDevice:
                    OnOpenDevice((OpenDeviceProto)proto);
                    break;
                case CommandType.CloseDevice:
                    OnCloseDevice((CloseDeviceProto)proto);
                    break;
                default:
                    break;
            }
        }

        private void OnRoomSnapshot(RoomSnapshotProto proto) {
            RoomSnapshot = proto;
        }
        
        private void OnRoomInfo(RoomInfoProto roomInfo) {
            RoomSnapshot.RoomInfo = roomInfo;
        }
        
        /// <summary>
        /// Looks for TeacherId in both the quit and the entered lists. If it quit and a teacher is
        /// set, Teacher is cleared; otherwise, if it entered and none is set, Teacher becomes
        /// TeacherId. Quit is checked first: with the teacher in both lists, Teacher 5 becomes 0
        /// and Teacher 0 becomes TeacherId. Any positive Teacher counts as present, even one not
        /// equal to TeacherId.
        /// </summary>
        private void OnMembership(MembershipProto membership) {
            var add = false;
            var quit = false;
            foreach (var quitUser in membership.QuittedUser)
            {
                if (quitUser == TeacherId)
                {
                    quit = true;
                }
            }
            foreach (var enterUser in membership.EnteredUser)
            {
                if (enterUser == TeacherId)
                {
                    add = true;
                }
            }

            if (RoomSnapshot.RoomInfo.Teacher > 0 && quit)
            {
                RoomSnapshot.RoomInfo.Teacher = 0;
                return;
            }
            if (RoomSnapshot.RoomInfo.Teacher <= 0 && add)
            {
                RoomSnapshot.RoomInfo.Teacher = TeacherId;
            }
        }

        private void OnStartClass(StartClassProto proto) {
            RoomSnapshot.RoomInfo.StartTime = proto.StartTime;
        }

        private void OnPageTo(PageToProto proto) {
            RoomSnapshot.RoomInfo.KeynoteInfo.CurrentPageId = proto.PageId;
        }

        /// <summary>
        /// The stroke goes to the first page across all sections whose Id equals CurrentPageId.
        /// With no such page the stroke is dropped, and no page is created.
        /// </summary>
        private void OnStroke(StrokeProto proto) {
            foreach (var item in RoomSnapshot.RoomInfo.KeynoteInfo.Section) {
                foreach (var page in item.Page) {
                    if(page.Id == proto.CurrentPageId) {
                        page.Stroke.Add(proto);
                        return;
                    }
                }
            }
        }

        private void OnInsertPageAfter(InsertPageAfterProto proto) {
            RoomSnapshot.RoomInfo.KeynoteInfo.InsertPage(proto);
        }

        /// <summary>
        /// Start sets ExerciseStatus to 1 and end sets it to 2; nothing here resets it.
        /// </summary>
        private void OnStartExercise() {
            RoomSnapshot.RoomInfo.ExerciseStatus = 1;
        }

        private void OnEndExercise() {
            RoomSnapshot.RoomInfo.ExerciseStatus = 2;
        }

        private void OnUpdateSection(UpdateSectionProto proto) {
            RoomSnapshot.RoomInfo.KeynoteInfo.UpdateSections(proto);
        }

        /// <summary>
        /// Only MediaDeviceType 1 sets the camera flag: opening it sets the flag, and opening any
        /// other type clears it.
        /// </summary>
        private void OnOpenDevice(OpenDeviceProto proto) {
            RoomSnapshot.RoomInfo.TeacherCameraAvailable = proto.MediaDeviceType == 1;
        }

        /// <summary>
        /// Closing type 1 clears the flag; closing any other type leaves it as it was.
        /// </summary>
        private void OnCloseDevice(CloseDeviceProto proto) {
            RoomSnapshot.RoomInfo.TeacherCameraAvailable = proto.MediaDeviceType != 1 && RoomSnapshot.RoomInfo.TeacherCameraAvailable;
        }
    }
}
