/*
 * State of an in-class quiz (jam), sent by the server as a string.
 */
using Newtonsoft.Json;
using Tutor.Foundation.Json.Converter;

namespace Tutor.Foundation.Json
{
    [JsonConverter(typeof(TolerantEnumConverter))]
    public enum JamStatus
    {
        Unknown,
        Ready,
        Opened,
        Grading,
        Graded,
        Replaying
    }
}
