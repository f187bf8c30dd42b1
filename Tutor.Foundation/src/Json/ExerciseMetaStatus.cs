/*
 * State of an exercise attached to a tutorial episode, sent by the server as a string.
 */
using Newtonsoft.Json;
using Tutor.Foundation.Json.Converter;

namespace Tutor.Foundation.Json
{
    [JsonConverter(typeof(TolerantEnumConverter))]
    public enum ExerciseMetaStatus
    {
        Unknown
    }
}
