/*
 * Json.NET shape for an episode that belongs to a season. SeasonEpisodeDetailVO extends
 * EpisodeDetailVO with the episode's ordinal, the current season, the list of seasons, an outline
 * item, a post-class exercise and a keynote editing permission.
 */
using Tutor.Foundation.Json;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tutor.Foundation.json
{
    [JsonObject(MemberSerialization.OptOut)]
    public class SeasonEpisodeDetailVO : EpisodeDetailVO
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "ordinal")]
        public int Ordinal { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "season")]
        public SeasonVO Season { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "seasons")]
		public IEnumerable<SeasonVO> Seasons { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "outlineItem")]
        public OutlineItem OutlineItem { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "postClassExercise")]
        public ExerciseMetaVO PostClassExercise { get; set; }

        /// <summary>
        /// Read as a plain string; the SeasonKeynoteEditAuth class below is not used for this key.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "keynoteEditAuth")]
        public string KeynoteEditAuth { get; set; }

        /// <summary>
        /// A missing key leaves this false.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "postClassExerciseRequired")]
        public bool PostClassExerciseRequired { get; set; }
    }

    [JsonObject(MemberSerialization.OptOut)]
    public class SeasonVO
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "outlineCount")]
        public int OutlineCount { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "content")]
        public string Content { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "name")]
        public string Name { get; set; }
    }

    /// <summary>
    /// Has no members, so an "outlineItem" object deserializes to an empty instance and all of its
    /// fields are dropped.
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class OutlineItem
    {
    }

    /// <summary>
    /// Declares no members and is not referenced by the other types here.
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class SeasonKeynoteEditAuth
    {
    }
}
