/*
 * JSON shapes for a text prompt. PromptParam sends a title, a description under "desc", the
 * starting input text, a trigger string and a cancel flag. PromptCallbackParam returns whether the
 * prompt was cancelled and the new input text. Null strings are left out of the output.
 */
using Newtonsoft.Json;

namespace Tutor.Student.QuizInteractive.Parameters
{
    [JsonObject(MemberSerialization.OptOut)]
    public class PromptParam
    {

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "title")]
        public string Title { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "desc")]
        public string Description { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "inputText")]
        public string InputText { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "trigger")]        
        public string Trigger { get; set; }

        /// <summary>
        /// Both bool flags in this file are always written, as false when unset, because Ignore
        /// only drops nulls.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "cancel")]
        public bool Cancel { get; set; }
    }

    [JsonObject(MemberSerialization.OptOut)]
    public class PromptCallbackParam
    {

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "isCancelled")]
        public bool IsCancelled { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "newInputText")]
        public string NewInputText { get; set; }

    }

}
