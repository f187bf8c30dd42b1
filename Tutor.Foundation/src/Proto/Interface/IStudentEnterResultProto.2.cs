/*
 * Student entry result with room config and room info.
 */
namespace Tutor.Foundation.Proto.Interface
{
    public interface IStudentEnterResultProto
    {
        IRoomConfigProto RoomConfig { get; }

        IRoomInfoProto RoomInfo { get; }
    }
}
