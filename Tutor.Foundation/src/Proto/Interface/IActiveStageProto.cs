namespace Tutor.Foundation.Proto.Interface
{
    /// <summary>
    /// 环节的属性，该环节是否在进行
    /// </summary>
    public interface IActiveStageProto
    {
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
