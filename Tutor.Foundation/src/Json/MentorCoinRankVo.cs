/*
 * One page of a team's student reward ranking for the mentor's rank window: the student rows and
 * the cursor to ask for the next page with.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class MentorCoinRankVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "endCursor")]
        public string EndCursor { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "items")]
        public List<StudentRewardRankItemVo> Items { get; set; }
    }
}
