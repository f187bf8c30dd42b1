/*
 * JSON shape of a picture upload request, naming the question and the trigger string; either one
 * is left out of the output when null.
 */
using Newtonsoft.Json;

namespace Tutor.Student.QuizInteractive.Parameters
{

    [JsonObject(MemberSerialization.OptOut)]
    public class PictureUploadParam
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "questionId")]
        public string QuestionId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "trigger")]
        public string Trigger { get; set; }
    }

}
