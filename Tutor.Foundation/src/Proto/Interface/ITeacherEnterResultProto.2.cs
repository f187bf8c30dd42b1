/*
 * Teacher entry result with the same two members as the student one.
 */
namespace Tutor.Foundation.Proto.Interface
{
    public interface ITeacherEnterResultProto
    {
        IRoomInfoProto RoomInfo { get; }

        IRoomConfigProto RoomConfig { get; }
    }
}
