/*
 * Json.NET data models for in-class ballot cards, answers to them, and downloadable episode
 * materials. Each class uses opt-in serialization, so only properties marked with JsonProperty
 * travel through JSON. The answer model links back to a card through BallotCardId and EpisodeId.
 * Material timestamps go through MillisecondEpochLocalTimeConverter.
 */
using System;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class BallotCardVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "episodeId")]
        public int EpisodeId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "optionCount")]
        public int OptionCount { get; set; }

        /// <summary>
        /// CorrectOptionIndex is a plain int; nothing here checks it against OptionCount.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "correctOptionIndex")]
        public int CorrectOptionIndex { get; set; }
    }

    /// <summary>
    /// Carries both the correct and the answered index, so results can be shown without the
    /// matching BallotCardVo.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class BallotCardAnswerVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "ballotCardId")]
        public int BallotCardId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "episodeId")]
        public int EpisodeId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "studentId")]
        public int StudentId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "correctOptionIndex")]
        public int CorrectOptionIndex { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "answeredOptionIndex")]
        public int AnsweredOptionIndex { get; set; }

        /// <summary>
        /// Corrected is taken from JSON as sent, not computed by comparing AnsweredOptionIndex with
        /// CorrectOptionIndex.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "corrected")]
        public bool Corrected { get; set; }
        
        /// <summary>
        /// Without JsonProperty this flag is invisible to opt-in serialization: it stays false
        /// after reading and is never written, so only code can set it.
        /// </summary>
        public bool Published { get; set; }
    }

    /// <summary>
    /// Describes one downloadable file tied to an episode by EpisodeId, with EpisodeName and
    /// Ordinal for display.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class EpisodeMaterialVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "resourceId")]
        public string ResourceId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "filename")]
        public string Filename { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "format")]
        public string Format { get; set; }

        /// <summary>
        /// Size is an int, so a value above int.MaxValue in JSON would fail to read.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "size")]
        public int Size { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "url")]
        public string Url { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "createdTime")]
        [JsonConverter(typeof(MillisecondEpochLocalTimeConverter))]
        public DateTime CreatedTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "episodeId")]
        public int EpisodeId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "episodeName")]
        public string EpisodeName { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "ordinal")]
        public int Ordinal { get; set; }
    }
}
