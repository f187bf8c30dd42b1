/*
 * State of a student's homework, sent by the server as a string; None when it is absent.
 */
using Newtonsoft.Json;
using Tutor.Foundation.Json.Converter;

namespace Tutor.Foundation.Json
{
    [JsonConverter(typeof(TolerantEnumConverter))]
    public enum HomeworkStatus
    {
        None,
        NotStarted,
        Pending,
        Submitted,
        Completed,
        ChildEnded,
        GradingEnded,
        Invalid
    }
}
