/*
 * JSON payload of a lesson id, a question id and a forced flag. OptIn maps only these three, null
 * ids are omitted on write, and a JSON null for forced is skipped, leaving false.
 */
using Newtonsoft.Json;

namespace Tutor.Student.QuizInteractive.Parameters
{
    [JsonObject(MemberSerialization.OptIn)]
    public class StopSpeechRecognizeParam
    {
        [JsonProperty(PropertyName = "lessonId", NullValueHandling = NullValueHandling.Ignore)]
        public string LessonId { get; set; }

        [JsonProperty(PropertyName = "questionId", NullValueHandling = NullValueHandling.Ignore)]
        public string QuestionId { get; set; }

        [JsonProperty(PropertyName = "forced", NullValueHandling = NullValueHandling.Ignore)]
        public bool Forced { get; set; }
    }
}
