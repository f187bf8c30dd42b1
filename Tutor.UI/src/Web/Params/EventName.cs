/* Events the page and the host send each other through emit; on the wire they are camel-case names such as jsReady. */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace Tutor.UI.Web.Params
{
    [JsonConverter(typeof(StringEnumConverter), typeof(CamelCaseNamingStrategy))]
    public enum EventName
    {
        JsReady,
        Ready,
        Active,
        Close,
        End,
        Destroy,
        LogCreated,
        BizCreated,
        StrokePageCreated
    }
}
