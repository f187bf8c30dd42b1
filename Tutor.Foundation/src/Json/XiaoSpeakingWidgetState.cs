/*
 * State of the speaking widget in a large room, sent in the widget state JSON as a string.
 */
using Newtonsoft.Json;
using Tutor.Foundation.Json.Converter;

namespace Tutor.Foundation.Json
{
    [JsonConverter(typeof(TolerantEnumConverter))]
    public enum XiaoSpeakingWidgetState
    {
        Illegal,
        WaitingSpeaking,
        StartSpeaking,
        ReadyShowSpeakingResult,
        FinishedSpeaking
    }
}
