/*
 * How a lesson is sold, sent by the server as a string.
 */
using Newtonsoft.Json;
using Tutor.Foundation.Json.Converter;

namespace Tutor.Foundation.Json
{
    [JsonConverter(typeof(TolerantEnumConverter))]
    public enum LessonSaleType
    {
        Unknown,
        HAS_MENTOR
    }
}
