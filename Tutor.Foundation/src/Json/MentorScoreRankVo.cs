/*
 * One page of an episode's team score ranking for the mentor's rank window: the team rows and the
 * cursor to ask for the next page with.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class MentorScoreRankVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "endCursor")]
        public string EndCursor { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "items")]
        public List<EpisodeTeamScoreRankItemVo> Items { get; set; }
    }
}
