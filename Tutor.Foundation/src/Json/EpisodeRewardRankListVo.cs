/*
 * The leading rows of a team's student reward ranking in one episode.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class EpisodeRewardRankListVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "leadingItems")]
        public List<StudentRewardRankItemVo> LeadingItems { get; set; }
    }
}
