/*
 * JSON shape of a picture upload result: the question id, a cancel flag and the image metadata. A
 * null question id or metadata is left out of the output, while Cancel is always written.
 */
using Newtonsoft.Json;
using Tutor.Foundation.Json;

namespace Tutor.Student.QuizInteractive.Parameters
{
    [JsonObject(MemberSerialization.OptOut)]
    public class PictureUploadCallbackParam
    {

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "questionId")]
        public string QuestionId { get; set; }
     
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "cancel")]
        public bool Cancel { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "imageMeta")]
        public GalleryImageMetaVo ImageMeta { get; set; }

    }
}
