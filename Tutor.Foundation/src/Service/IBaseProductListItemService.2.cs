/*
 * Gives a BaseProductListItemVo through one read-only property.
 */
namespace Tutor.Foundation.Service
{
    using Tutor.Foundation.Json;

    public interface IBaseProductListItemService
    {
        BaseProductListItemVo ProductListItem { get; }
    }
}
