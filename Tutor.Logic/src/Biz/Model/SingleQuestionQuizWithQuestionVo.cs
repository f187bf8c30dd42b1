/*
 * Pairs a single-question quiz with its question for JSON. Opt-in serialization limits reading and
 * writing to the two marked properties, and null ones are left out.
 */
using Newtonsoft.Json;
using Tutor.Foundation.Json;

namespace Tutor.Logic.Biz.Model
{
    [JsonObject(MemberSerialization.OptIn)]
    public class SingleQuestionQuizWithQuestionVo
    {
        [JsonProperty(PropertyName = "quiz", NullValueHandling = NullValueHandling.Ignore)]
        public SingleQuestionQuizVo Quiz { get; set; }
        [JsonProperty(PropertyName = "question", NullValueHandling = NullValueHandling.Ignore)]
        public PageQuestionVo Question { get; set; }
    }
}
