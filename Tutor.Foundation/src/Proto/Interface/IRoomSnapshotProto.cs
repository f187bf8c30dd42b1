namespace Tutor.Foundation.Proto.Interface
{
    /// <summary>
    /// 大班课教室状态
    /// </summary>
    public interface IRoomSnapshotProto
    {
        /// <summary>
        /// 教室内属性
        /// </summary>
        IRoomInfoProto RoomInfo { get; }

        /// <summary>
        /// 指示是否需要重置状态
        /// </summary>
        bool Reset { get; }
    }
}
