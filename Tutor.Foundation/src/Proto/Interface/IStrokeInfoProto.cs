using System.Collections.Generic;

namespace Tutor.Foundation.Proto.Interface
{
    /// <summary>
    /// 笔记信息
    /// </summary>
    public interface IStrokeInfoProto
    {
        /// <summary>
        /// 页码 Id
        /// </summary>
        int PageId { get; set; }

        /// <summary>
        /// 笔记内容
        /// </summary>
        List<IStrokeProto> Stroke { get; }
    }
}
