using System.Collections.Generic;

namespace Tutor.Foundation.Proto.Interface
{
    /// <summary>
    /// Stage 信息
    /// </summary>
    public interface IStageInfoProto
    {
        /// <summary>
        /// 所有 Stage 信息的列表
        /// Stage 列表的次序包含两个层次：从小到大排列和前期 -> 中期 -> 后期
        /// </summary>
        List<IStageProto> Stage { get; }

        /// <summary>
        /// 当前 Stage 的 Index
        /// </summary>
        int CurrentStageIndex { get; set; }

        /// <summary>
        /// 正在进行的 Stage 的 Index，用于和 CurrentState 进行区分
        /// </summary>
        int ActiveStageIndex { get; set; }

        /// <summary>
        /// 当前课程进度条的标记时间
        /// </summary>
        long CurrentTime { get; set; }
    }
}
