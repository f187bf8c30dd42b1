/*
 * The coin rewards of a homework or an exam, as the reward APIs return them.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class RewardTipsVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "rewardTips")]
        public List<RewardTipVo> RewardTips { get; set; }
    }
}
