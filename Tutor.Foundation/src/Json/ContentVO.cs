/*
 * Declares the JSON shape of an episode's content: its id, keypoint catalog, keypoint list,
 * difficulty, subject, and created and updated times. Nested objects are read through their own
 * opt-in classes, so only members marked with JsonProperty are read or written.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tutor.Foundation.json
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class EpisodeContentVO
    {
        /// <summary>
        /// Ignoring nulls only matters on read for value types such as this int: a JSON null is
        /// skipped and the property stays 0. On write an int is never null, so it is always
        /// emitted.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "episodeId")]
        public int EpisodeId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "keypointcatalog")]
        public KeypointCatalogVO Keypointcatalog { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "keypoints")]
        public IEnumerable<SimpleKeypointVO> Keypoints { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "difficulty")]
        public EpisodeDifficulty Difficulty { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "createdTime")]
        public long CreatedTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "updatedTime")]
        public long UpdatedTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "subject")]
        public SubjectVO Subject { get; set; }
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class KeypointCatalogVO
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "name")]
        public string Name { get; set; }
    }

    /// <summary>
    /// With opt-in serialization and no marked members, each "keypoints" entry deserializes to an
    /// empty object and its fields are dropped.
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class SimpleKeypointVO
    {
    }

    /// <summary>
    /// As with SimpleKeypointVO, any "difficulty" content is read into an empty instance and
    /// written back as an empty object.
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class EpisodeDifficulty
    {
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class SubjectVO
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "name")]
        public string Name { get; set; }
    }
}
