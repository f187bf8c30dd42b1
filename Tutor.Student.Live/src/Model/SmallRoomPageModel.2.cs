/*
 * Holds the small-room info proto and exposes it to IRoomPageModel callers through an explicit,
 * interface-typed, read-only RoomInfo.
 */
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto.SmallProto;
using Tutor.Foundation.Proto.Interface;

namespace Tutor.Student.Model
{
    public class SmallRoomPageModel : IRoomPageModel
    {
        public RoomInfoProto RoomInfo { get; set; }

        IRoomInfoProto IRoomPageModel.RoomInfo { get { return RoomInfo; } }
    }
}
