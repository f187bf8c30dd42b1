/*
 * State of an episode, sent by the server as a lowercase string such as "new" or "completed".
 */
using Newtonsoft.Json;
using Tutor.Foundation.Json.Converter;

namespace Tutor.Foundation.Json
{
    [JsonConverter(typeof(TolerantEnumConverter))]
    public enum EpisodeStatus
    {
        Unknown,
        New,
        Scheduled,
        Live,
        Completed,
        Finished,
        Cancelled,
        Failed,
        Deleted
    }
}
