/*
 * Base message that names a page by PageId. IPageStateProto builds on it.
 */
using ProtoBuf;

namespace Tutor.Foundation.Proto.Interface
{
    public interface IPageToProto : IExtensible
    {
        /// <summary>
        /// 页码 Id
        /// </summary>
        int PageId { get; set; }
    }
}
