namespace Tutor.Foundation.Proto.Interface
{
    /// <summary>
    /// Stage 属性
    /// </summary>
    public interface IStageProto
    {
        /// <summary>
        /// 环节开始时间
        /// </summary>
        long StartTime { get; set; }

        /// <summary>
        /// 环节结束时间
        /// </summary>
        long EndTime { get; set; }

        /// <summary>
        /// 环节是否激活
        /// </summary>
        bool Active { get; set; }

        /// <summary>
        /// 环节类型
        /// </summary>
        StageType Type { get; }

        /// <summary>
        /// 当前环节是否有过铃声的属性
        /// </summary>
        bool Ring { get; set; }
    }
}
