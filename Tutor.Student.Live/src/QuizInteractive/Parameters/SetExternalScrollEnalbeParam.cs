/*
 * JSON payload with one enable flag; a JSON null for enable is skipped, leaving false.
 */
using Newtonsoft.Json;

namespace Tutor.Student.QuizInteractive.Parameters
{
    [JsonObject(MemberSerialization.OptIn)]
    public class SetExternalScrollEnalbeParam
    {
        [JsonProperty(PropertyName = "enable", NullValueHandling = NullValueHandling.Ignore)]
        public bool Enable { get; set; }
    }
}
