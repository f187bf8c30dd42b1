/*
 * The comment state of one episode for the current student: whether a comment exists, and
 * whether (and with tags or not) one may be posted, with the server's reason when not.
 */
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class CommentSummaryVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "episodeId")]
        public int EpisodeId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "hasComment")]
        public bool HasComment { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "qualification")]
        public CommentQualificationVo Qualification { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class CommentQualificationVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "qualification")]
        public bool Qualification { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "supportTag")]
        public bool SupportTag { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "message")]
        public string Message { get; set; }
    }
}
