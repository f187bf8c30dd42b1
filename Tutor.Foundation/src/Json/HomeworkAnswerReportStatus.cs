/*
 * Result of one answer in a homework report, sent by the server as a string.
 */
using Newtonsoft.Json;
using Tutor.Foundation.Json.Converter;

namespace Tutor.Foundation.Json
{
    [JsonConverter(typeof(TolerantEnumConverter))]
    public enum HomeworkAnswerReportStatus
    {
        Unknown,
        Unanswered,
        Ungraded,
        Correct
    }
}
