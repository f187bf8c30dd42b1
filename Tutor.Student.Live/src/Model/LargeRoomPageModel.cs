/*
 * Holds a LargeProto RoomInfoProto and exposes it read-only through IRoomPageModel as
 * IRoomInfoProto.
 */
using Tutor.Foundation.Proto.Interface;
using Tutor.Foundation.Proto.LargeProto;

namespace Tutor.Student.Model
{
    public class LargeRoomPageModel : IRoomPageModel
    {
        public RoomInfoProto RoomInfo { get; set; }
        IRoomInfoProto IRoomPageModel.RoomInfo { get { return RoomInfo; } }
    }
}
