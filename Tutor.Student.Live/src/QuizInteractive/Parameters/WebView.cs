/*
 * Define the JSON payloads for view commands exchanged with an embedded page: slide position,
 * height, scrolling, buttons, visibility, title, and opening plain or zipped web views. Every
 * class opts in, so only marked properties are written, under the given lowercase keys.
 */
using Newtonsoft.Json;

namespace Tutor.Student.QuizInteractive.Parameters
{
    [JsonObject(memberSerialization: MemberSerialization.OptIn)]
    public class UpdateSlideStateParam
    {
        /// <summary>
        /// Index and Length are ints, so Ignore has no effect on them. Both are always written, and
        /// keys missing from incoming JSON read back as 0.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "index")]
        public int Index { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "length")]
        public int Length { get; set; }
    }

    [JsonObject(memberSerialization: MemberSerialization.OptIn)]
    public class SetHeightParam
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "height")]
        public int Height { get; set; }
    }

    [JsonObject(memberSerialization: MemberSerialization.OptIn)]
    public class SetExternalScrollEnalbeParam
    {
        /// <summary>
        /// Enable is a bool, so false is sent explicitly rather than omitted.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "enable")]
        public bool Enable { get; set; }
    }

    [JsonObject(memberSerialization: MemberSerialization.OptIn)]
    public class SetLeftButtonParam
    {
        /// <summary>
        /// SetLeftButtonParam and OnVisibilityChangeParam have the same shape, a single trigger
        /// string. A null Trigger produces an empty object.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "trigger")]
        public string Trigger { get; set; }
    }

    [JsonObject(memberSerialization: MemberSerialization.OptIn)]
    public class OnVisibilityChangeParam
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "trigger")]
        public string Trigger { get; set; }
    }

    [JsonObject(memberSerialization: MemberSerialization.OptIn)]
    public class SetTitleParam
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "title")]
        public string Title { get; set; }
    }

    [JsonObject(memberSerialization: MemberSerialization.OptIn)]
    public class OpenWebViewParam
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "url")]
        public string Url { get; set; }
    }

    /// <summary>
    /// Null strings are omitted here, so an instance with only Url set serializes to just url and
    /// close.
    /// </summary>
    [JsonObject(memberSerialization: MemberSerialization.OptIn)]
    public class OpenZippedWebViewParam
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "title")]
        public string Title { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "version")]
        public string Version { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "url")]
        public string Url { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "query")]
        public string Query { get; set; }

        /// <summary>
        /// Close is always written, as false when unset, because a bool is never null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "close")]
        public bool Close { get; set; }
    }
}
