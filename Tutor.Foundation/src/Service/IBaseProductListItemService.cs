/*
 * Read-only BaseProductListItemVo for one product list item.
 */
using Tutor.Foundation.Json;

namespace Tutor.Foundation.Service
{
    public interface IBaseProductListItemService
    {
        BaseProductListItemVo ProductListItem { get; }
    }
}
