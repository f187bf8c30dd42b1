/*
 * Json.NET shapes for episode lists: EpisodeList binds the "list" array to base EpisodeListItemVO
 * items, and LectureEpisodeListItemVO adds a "lecture" object to the base list-item fields.
 */
using Tutor.Foundation.Json;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tutor.Foundation.json
{
    [JsonObject(MemberSerialization.OptOut)]
    public class LectureEpisodeListItemVO : EpisodeListItemVO
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "lecture")]
        public LectureVO Lecture { get; set; }
    }

    [JsonObject(MemberSerialization.OptOut)]
    public class EpisodeList
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "list")]
        public IEnumerable<EpisodeListItemVO> Episodes { get; set; }
    }
}
