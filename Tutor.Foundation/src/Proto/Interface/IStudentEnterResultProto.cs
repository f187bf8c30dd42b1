/*
 * Reply when a student enters: room state plus room config. The mentor reply,
 * IMentorEnterResultProto, has no RoomConfig.
 */
namespace Tutor.Foundation.Proto.Interface
{
    /// <summary>
    /// 学生进入教室的返回数据
    /// </summary>
    public interface IStudentEnterResultProto
    {
        /// <summary>
        /// 教室属性
        /// </summary>
        IRoomInfoProto RoomInfo { get; }

        IRoomConfigProto RoomConfig { get; }
    }
}
