/*
 * A ranking of students (rows with nickname, score text and places) with the caller's own row,
 * and the set of such rankings the total-reward ranking of a team comes as.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class RewardRanksOfStudentsVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "rankLists")]
        public List<RankListVo> RankLists { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class RankListVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "items")]
        public List<RankListItemVo> Items { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "myRank")]
        public RankListItemVo MyRank { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class RankListItemVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "nickname")]
        public string Nickname { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "score")]
        public string Score { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "ordinal")]
        public int Ordinal { get; set; }

        /// <summary>
        /// The place shown: rows with equal scores share one.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "effectiveOrdinal")]
        public int EffectiveOrdinal { get; set; }
    }
}
