/*
 * Emit event envelope. The non-generic form keeps EventData as raw JSON so that it can be typed
 * later.
 */
using Newtonsoft.Json.Linq;

namespace Tutor.UI.Web.Params
{
    public class EmitParam<T>
    {
        public EventName EventName { get; set; }
        public T EventData { get; set; }
    }

    public class EmitParam : EmitParam<JRaw>
    {
        public string EventDataString
        {
            get
            {
                // Missing event data reads as an empty string. Setting this wraps the text as raw
                // JSON without parsing it.
                return EventData?.Value?.ToString() ?? string.Empty;
            }
            set
            {
                EventData = new JRaw(value);
            }
        }
    }
}
