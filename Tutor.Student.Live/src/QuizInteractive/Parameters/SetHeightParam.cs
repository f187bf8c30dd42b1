/*
 * JSON payload with one height; a JSON null for height is skipped during deserialization, leaving
 * 0.
 */
using Newtonsoft.Json;

namespace Tutor.Student.QuizInteractive.Parameters
{
    [JsonObject(MemberSerialization.OptIn)]
    public class SetHeightParam
    {
        [JsonProperty(PropertyName = "height", NullValueHandling = NullValueHandling.Ignore)]
        public int Height { get; set; }
    }
}
