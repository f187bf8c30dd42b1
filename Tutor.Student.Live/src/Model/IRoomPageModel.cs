/*
 * Model that gives read access to the room's information.
 */
using Tutor.Foundation.Proto.Interface;

namespace Tutor.Student.Model
{
    public interface IRoomPageModel
    {
        IRoomInfoProto RoomInfo { get; }
    }
}
