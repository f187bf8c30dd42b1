/*
 * Room membership: a settable flag for whether the teacher is in the room, and a read-only
 * UserCount.
 */
namespace Tutor.Foundation.Proto.Interface
{
    /// <summary>
    /// 教室内的用户属性
    /// </summary>
    public interface IMembershipProto
    {
        /// <summary>
        /// 老师然后在教室内
        /// </summary>
        bool TeacherInRoom { get; set; }
        int UserCount { get; }
    }
}
