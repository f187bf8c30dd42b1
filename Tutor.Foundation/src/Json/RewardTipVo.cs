/*
 * A coin reward shown after a homework, exam or quiz: the text before the score, the score and
 * what the reward was given for.
 */
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class RewardTipVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "beforeScoreText")]
        public string BeforeScoreText { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "score")]
        public int Score { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "type")]
        public RewardType Type { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "read")]
        public bool Read { get; set; }
    }
}
