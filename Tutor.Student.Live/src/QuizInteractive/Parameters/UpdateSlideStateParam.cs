/*
 * JSON payload of a slide index and length; OptIn maps only these two, and a JSON null for either
 * is skipped, leaving 0.
 */
using Newtonsoft.Json;

namespace Tutor.Student.QuizInteractive.Parameters
{
    [JsonObject(MemberSerialization.OptIn)]
    public class UpdateSlideStateParam
    {
        [JsonProperty(PropertyName = "index", NullValueHandling = NullValueHandling.Ignore)]
        public int Index { get; set; }

        [JsonProperty(PropertyName = "length", NullValueHandling = NullValueHandling.Ignore)]
        public int Length { get; set; }
    }
}
