/*
 * Holds a toast's text under the JSON key message; a null Message serializes to an empty object.
 */
using Newtonsoft.Json;

namespace Tutor.Student.QuizInteractive.Parameters
{
    [JsonObject(memberSerialization: MemberSerialization.OptIn)]
    public class ToastParam
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "message")]
        public string Message { get; set; }
    }
}
