/*
 * Kind of an item in a student's schedule, sent by the server as a string.
 */
using Newtonsoft.Json;
using Tutor.Foundation.Json.Converter;

namespace Tutor.Foundation.Json
{
    [JsonConverter(typeof(TolerantEnumConverter))]
    public enum AgendaType
    {
        Unknown,
        Episode,
        TeamEpisode,
        MentorEpisodeGroup,
        EXAM
    }
}
