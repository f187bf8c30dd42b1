/*
 * Where an agenda item stands in its life cycle, sent by the server as a camel-case string.
 */
using Newtonsoft.Json;
using Tutor.Foundation.Json.Converter;

namespace Tutor.Foundation.Json
{
    [JsonConverter(typeof(TolerantEnumConverter))]
    public enum EpisodePhase
    {
        Unknown,
        New,
        Upcoming,
        Switch,
        CountDown,
        TicketStart,
        RoomAvailable,
        RoomOpened,
        Prepared,
        Ready,
        Going,
        Live,
        Checked,
        Review,
        Replay,
        Completed,
        Finished
    }
}
