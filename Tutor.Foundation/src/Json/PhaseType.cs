/*
 * School phase of an episode, sent by the server as a string.
 */
using Newtonsoft.Json;
using Tutor.Foundation.Json.Converter;

namespace Tutor.Foundation.Json
{
    [JsonConverter(typeof(TolerantEnumConverter))]
    public enum PhaseType
    {
        Unknown
    }
}
