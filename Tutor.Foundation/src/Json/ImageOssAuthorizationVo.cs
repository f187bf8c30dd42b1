/*
 * A signed upload slot for one image: PUT the bytes to Url with ContentType, then refer to the
 * image by ImageId.
 */
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ImageOssAuthorizationVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "imageId")]
        public string ImageId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "url")]
        public string Url { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "contentType")]
        public string ContentType { get; set; }
    }
}
