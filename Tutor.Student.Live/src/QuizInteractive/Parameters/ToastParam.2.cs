/*
 * JSON payload carrying a toast message; OptIn maps only this field, and a null message is
 * omitted.
 */
using Newtonsoft.Json;

namespace Tutor.Student.QuizInteractive.Parameters
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ToastParam
    {
        [JsonProperty(PropertyName = "message", NullValueHandling = NullValueHandling.Ignore)]
        public string Message { get; set; }
    }
}
