/*
 * Room membership: a settable teacher-present flag and a read-only user count.
 */
namespace Tutor.Foundation.Proto.Interface
{
    public interface IMembershipProto
    {
        bool TeacherInRoom { get; set; }

        int UserCount { get; }
    }
}
