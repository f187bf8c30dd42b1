/*
 * Holds a SmallProto RoomInfoProto and exposes it read-only through IRoomPageModel as
 * IRoomInfoProto.
 */
using Tutor.Foundation.Proto.Interface;
using Tutor.Foundation.Proto.SmallProto;

namespace Tutor.Student.Model
{
    public class SmallRoomPageModel : IRoomPageModel
    {
        public RoomInfoProto RoomInfo { get; set; }
        IRoomInfoProto IRoomPageModel.RoomInfo { get { return RoomInfo; } }
    }
}
