using System.Collections.Generic;
using Tutor.Foundation.Proto.Interface;

namespace Tutor.Foundation.Proto.CommonProto
{
    /// <summary>
    /// 套索
    /// </summary>
    public interface ILassoStateProto
    {
        /// <summary>
        /// 页码Id
        /// </summary>
        int PageId { get; }
        /// <summary>
        /// 是否显示套索
        /// </summary>
        bool Available { get; }
        /// <summary>
        /// 套索范围上的点
        /// </summary>
        List<IPointProto> Point { get; }
    }
}
