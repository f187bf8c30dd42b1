/*
 * Provides the JsonSamples product list item sample so product screens preview at design time.
 */
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;

namespace Tutor.Foundation.Design
{
	public class DesignProductListItemService : IBaseProductListItemService
	{
		public BaseProductListItemVo ProductListItem
		{
			get { return JsonSamples.SampleProductListItem; }
		}
	}
}
