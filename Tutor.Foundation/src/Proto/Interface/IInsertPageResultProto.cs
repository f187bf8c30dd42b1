using ProtoBuf;

namespace Tutor.Foundation.Proto.Interface
{
    /// <summary>
    /// 新建页面的返回数据
    /// </summary>
    public interface IInsertPageResultProto : IExtensible
    {
        /// <summary>
        /// 0:ok, 1:失败
        /// </summary>
        int Result { get; }

        /// <summary>
        /// 新建页面ID
        /// </summary>
        int PageId { get; }


        /// <summary>
        /// 请求标志
        /// </summary>
        int RequestId { get; }
    }
}
