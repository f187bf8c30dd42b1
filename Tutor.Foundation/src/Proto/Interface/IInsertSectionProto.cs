namespace Tutor.Foundation.Proto.Interface
{
    /// <summary>
    /// 插入小节
    /// </summary>
    public interface IInsertSectionProto
    {
        /// <summary>
        /// 父节点
        /// </summary>
        int ParentId { get; }

        /// <summary>
        /// 上一个兄弟节点
        /// </summary>
        int PreviousSiblingId { get; }

        /// <summary>
        /// 插入的小节
        /// </summary>
        ISectionProto Section { get; }
    }
}
