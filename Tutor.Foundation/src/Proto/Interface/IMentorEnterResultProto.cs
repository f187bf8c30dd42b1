namespace Tutor.Foundation.Proto.Interface
{
    /// <summary>
    /// 助教进入教室的返回数据
    /// </summary>
    public interface IMentorEnterResultProto
    {
        /// <summary>
        /// 教室属性
        /// </summary>
        IRoomInfoProto RoomInfo { get; }
    }
}
