/*
 * Reply to starting class: a Result code and the class StartTime, both settable.
 */
namespace Tutor.Foundation.Proto.Interface
{
    public interface IStartClassResultProto
    {
        /// <summary>
        /// 处理结果
        /// </summary>
        int Result { get; set; }
        /// <summary>
        /// 上课开始的时间
        /// </summary>
        long StartTime { get; set; }
    }
}
