using ProtoBuf;

namespace Tutor.Foundation.Proto.Interface
{
    /// <summary>
    /// 在页面后插入页面
    /// </summary>
    public interface IInsertPageAfterProto : IExtensible
    {
        /// <summary>
        /// 当前页码
        /// </summary>
        int CurrentPageId { get; set; }

        /// <summary>
        /// 插入的新页面属性
        /// </summary>
        IPageProto Page { get; set; }

        /// <summary>
        /// 请求标志
        /// </summary>
        int RequestId { get; set; }

        /// <summary>
        /// 是否需要带笔记，webcore 2.0 默认为 false
        /// </summary>
        bool WithStroke { get; set; }
    }
}
