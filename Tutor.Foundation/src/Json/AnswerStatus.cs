/*
 * Result of a student's answer in a live quiz report, sent by the server as a string.
 */
using Newtonsoft.Json;
using Tutor.Foundation.Json.Converter;

namespace Tutor.Foundation.Json
{
    [JsonConverter(typeof(TolerantEnumConverter))]
    public enum AnswerStatus
    {
        Unknown
    }
}
