/*
 * Mentor entry result carrying only room info, while the teacher and student results also carry
 * room config.
 */
namespace Tutor.Foundation.Proto.Interface
{
    public interface IMentorEnterResultProto
    {
        IRoomInfoProto RoomInfo { get; }
    }
}
