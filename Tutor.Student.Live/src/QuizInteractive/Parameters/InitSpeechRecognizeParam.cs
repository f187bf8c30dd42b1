/*
 * JSON shapes for a speech-recognition exchange. InitSpeechRecognizeParam carries the lesson,
 * question, content, trigger and onReady strings. InitSpeechRecognizeCallbackParam carries the
 * returned status, score, and the audio id, url and duration. Both opt out of member
 * serialization, so every public property is mapped under the camelCase name given.
 */
using System;
using Newtonsoft.Json;
using Tutor.Foundation.Json;

namespace Tutor.Student.QuizInteractive.Parameters
{
    [JsonObject(MemberSerialization.OptOut)]
    public class InitSpeechRecognizeParam
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "lessonId")]
        public String LessonId { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "questionId")]
        public String QuestionId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "content")]
        public String Content { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "trigger")]
        public String Trigger { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "onReady")]
        public String OnReady { get; set; }
    }

    [JsonObject(MemberSerialization.OptOut)]
    public class InitSpeechRecognizeCallbackParam
    {
        /// <summary>
        /// NullValueHandling.Ignore only affects the string properties here. Status, Score and
        /// AudioDuration are value types, so they are always written, as 0 when unset.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "status")]
        public int Status { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "score")]
        public double Score { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "audioUrl")]
        public string AudioUrl { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "audioId")]
        public string AudioId { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "audioDuration")]
        public long AudioDuration { get; set; }
    }

}
