/*
 * GETs the product filters (subject, type) the lesson list offers.
 */
using System.Collections.Generic;
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class ProductFilterEntriesApi : BaseGetApi<List<ProductFilterEntriesVo>>
    {
        protected override string RequestUrl => UrlFactory.GetProductFilterEntries();
    }
}
