/*
 * Product identity: an app type string, a Product value, a numeric product id and a SentryId
 * string.
 */
namespace Tutor.Foundation.Service
{
    using Tutor.Foundation.Const;

    public interface IProductAware
    {
        string AppType { get; }

        Product Product { get; }

        int ProductId { get; }

        string SentryId { get; }
    }
}
