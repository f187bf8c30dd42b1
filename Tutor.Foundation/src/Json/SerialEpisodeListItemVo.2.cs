/*
 * Declares an opt-in serialized subtype of EpisodeListItemVo that adds no members.
 */
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class SerialEpisodeListItemVo : EpisodeListItemVo
    {
    }
}
