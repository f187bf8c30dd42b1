/*
 * Json.NET shape for an episode of a serial: it extends EpisodeDetailVO with an ordinal, an item
 * count, serial and prototype ids, a grade, a region and a keypoint catalog.
 */
using Tutor.Foundation.Json;
using Newtonsoft.Json;

namespace Tutor.Foundation.json
{
    [JsonObject(MemberSerialization.OptOut)]
    public class SerialEpisodeDetailVO : EpisodeDetailVO
    {
        /// <summary>
        /// These properties are private, yet JsonProperty makes Json.NET read and write them; code
        /// outside this class cannot reach the values.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "ordinal")]
        private int Ordinal { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "totalItemCount")]
        private int TotalItemCount { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "serialId")]
        private int SerialId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "prototypeId")]
        private int PrototypeId { get; set; }
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "grade")]
        private GradeVO Grade { get; set; }
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "region")]
        private RegionVO Region { get; set; }

        /// <summary>
        /// This JSON key is the literal text "KeypointCatalogVO", not camel case like the other
        /// keys.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "KeypointCatalogVO")]
        private KeypointCatalogVO KeypointCatalogVo { get; set; }
    }

    [JsonObject(MemberSerialization.OptOut)]
    public class SerialEpisodeListItemVO : EpisodeListItemVO
    {
    }
}
