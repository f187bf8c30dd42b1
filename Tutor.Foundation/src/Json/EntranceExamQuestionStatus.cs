/*
 * Result of one question in an entrance exam report, sent by the server as a string.
 */
using Newtonsoft.Json;
using Tutor.Foundation.Json.Converter;

namespace Tutor.Foundation.Json
{
    [JsonConverter(typeof(TolerantEnumConverter))]
    public enum EntranceExamQuestionStatus
    {
        Unknown
    }
}
