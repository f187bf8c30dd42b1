/*
 * Comment tags and the student's comment on an episode: a tag, the tags offered for one rating,
 * and the submitted comment with its rating, text, time and tags.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// One tag that can be attached to a comment; Rate ties the tag to one CommentRate, and Id is 0
    /// and Name null when the server leaves them out.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class CommentTagItemVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// CommentRate is a value type, so when "rate" is missing or null, NullValueHandling.Ignore
        /// skips it and Rate keeps Undefined, the enum's first (zero) member.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "rate")]
        public CommentRate Rate { get; set; }
    }

    /// <summary>
    /// Pairs one rating with the tags offered for it; CommentTags stays null rather than empty when
    /// the server omits the list, so check it before iterating.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class CommentTagGroupVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "rate")]
        public CommentRate Rate { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "commentTags")]
        public List<CommentTagItemVo> CommentTags { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class CommentVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "rate")]
        public CommentRate Rate { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "comment")]
        public string Comment { get; set; }

        /// <summary>
        /// The raw value is turned into a DateTime by MillisecondEpochLocalTimeConverter; when the
        /// field is absent the property keeps default(DateTime), which is DateTime.MinValue.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "createdTime")]
        [JsonConverter(typeof(MillisecondEpochLocalTimeConverter))]
        public DateTime CreatedTime { get; set; }

        /// <summary>
        /// The same "commentTags" key is named CommentTags in the group class but CommentTagList
        /// here; it is null when absent.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "commentTags")]
        public List<CommentTagItemVo> CommentTagList { get; set; }
    }
}
