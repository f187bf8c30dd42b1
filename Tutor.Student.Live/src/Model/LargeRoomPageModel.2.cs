/*
 * Holds the large-room info proto and exposes it to IRoomPageModel callers through an explicit,
 * interface-typed, read-only RoomInfo.
 */
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Foundation.Proto.Interface;

namespace Tutor.Student.Model
{
    public class LargeRoomPageModel : IRoomPageModel
    {
        public RoomInfoProto RoomInfo { get; set; }

        IRoomInfoProto IRoomPageModel.RoomInfo { get { return RoomInfo; } }
    }
}
