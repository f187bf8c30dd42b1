/*
 * One page of a cursor-paged lesson list: the items, plus the start and end cursors that bound
 * them.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class CursorRangeVo
    {
        /// <summary>
        /// Cursors are kept as opaque strings; this class does not parse or compare them.
        /// </summary>
        [JsonProperty(PropertyName = "endCursor", NullValueHandling = NullValueHandling.Ignore)]
        public string EndCursor { get; set; }

        [JsonProperty(PropertyName = "list", NullValueHandling = NullValueHandling.Ignore)]
        public List<BaseProductListItemVo> List { get; set; }

        [JsonProperty(PropertyName = "startCursor", NullValueHandling = NullValueHandling.Ignore)]
        public string StartCursor { get; set; }
    }
}
