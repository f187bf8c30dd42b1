/*
 * Define the JSON shapes for a speech-recognition exchange: a start request, the result it
 * returns, and a stop request. Each class opts in, so only properties marked JsonProperty are read
 * or written, under the lowercase keys given there. Null strings are left out when serializing.
 */
using Newtonsoft.Json;

namespace Tutor.Student.QuizInteractive.Parameters
{
    [JsonObject(memberSerialization: MemberSerialization.OptIn)]
    public class InitSpeechRecognizeParam
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "lessonId")]
        public string LessonId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "questionId")]
        public string QuestionId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "content")]
        public string Content { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "trigger")]
        public string Trigger { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "onReady")]
        public string OnReady { get; set; }
    }

    [JsonObject(memberSerialization: MemberSerialization.OptIn)]
    public class InitSpeechRecognizeCallbackParam
    {
        /// <summary>
        /// Status is an int and can never be null, so NullValueHandling.Ignore never drops it. A
        /// zero status is still written, and a missing key reads back as 0.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "status")]
        public int Status { get; set; }

        /// <summary>
        /// Score and AudioDuration behave the same way: 0 is always written, so after reading it
        /// cannot be told apart from an absent value.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "score")]
        public double Score { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "audioUrl")]
        public string AudioUrl { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "audioId")]
        public string AudioId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "audioDuration")]
        public long AudioDuration { get; set; }
    }

    [JsonObject(memberSerialization: MemberSerialization.OptIn)]
    public class StopSpeechRecognizeParam
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "lessonId")]
        public string LessonId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "questionId")]
        public string QuestionId { get; set; }

        /// <summary>
        /// Forced is a bool, so false is written out rather than omitted.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "forced")]
        public bool Forced { get; set; }
    }
}
