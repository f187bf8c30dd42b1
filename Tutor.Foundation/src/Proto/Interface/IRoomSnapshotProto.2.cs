/*
 * Room info plus a Reset flag, both read-only.
 */
namespace Tutor.Foundation.Proto.Interface
{
    public interface IRoomSnapshotProto
    {
        IRoomInfoProto RoomInfo { get; }

        bool Reset { get; }
    }
}
