/*
 * JSON shape holding a single url, which is left out of the output when null.
 */
using Newtonsoft.Json;

namespace Tutor.Student.QuizInteractive.Parameters
{
    [JsonObject(MemberSerialization.OptOut)]
    public class NavigateParam
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "url")]
        public string Url { get; set; }
    }
}
