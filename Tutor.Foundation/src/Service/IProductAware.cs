/*
 * Reports which product the running app belongs to: a Product enum, a numeric product id, an app
 * type string and a SentryId, all read-only.
 */
using Tutor.Foundation.Const;

namespace Tutor.Foundation.Service
{
    public interface IProductAware
    {
        /// <summary>
        /// 一个App所属于的产品名
        /// </summary>
        Product Product { get; }
        /// <summary>
        /// 业务线在产品库里对应的ID
        /// </summary>
        int ProductId { get; }
        /// <summary>
        /// 业务线对应的App类型
        /// </summary>
        string AppType { get; }

        string SentryId { get; }
    }
}
