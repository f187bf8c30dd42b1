/*
 * Reply when the teacher enters: room state plus the same IRoomConfigProto that the student reply
 * carries.
 */
namespace Tutor.Foundation.Proto.Interface
{
    /// <summary>
    /// 老师进入教室的返回数据
    /// </summary>
    public interface ITeacherEnterResultProto
    {
        /// <summary>
        /// 教室属性
        /// </summary>
        IRoomInfoProto RoomInfo { get; }

        IRoomConfigProto RoomConfig { get; }

    }
}
