/*
 * Reply to activating a stage: a Result code plus the same stage index and start time that
 * IActiveStageProto carries.
 */
namespace Tutor.Foundation.Proto.Interface
{
    public interface IActiveStageResultProto
    {
        /// <summary>
        /// 处理结果
        /// </summary>
        int Result { get; set; }
        /// <summary>
        /// 环节的索引
        /// </summary>
        int StageIndex { get; set; }
        /// <summary>
        /// 环节开始的时间
        /// </summary>
        long ActiveTime { get; set; }
    }
}
