/*
 * A mark (bookmark) in a class, at a replay time in milliseconds, with the id of its courseware
 * snapshot image once that is uploaded.
 */
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ReplayMarkInfoVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "npt")]
        public long Npt { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "imageId")]
        public string ImageId { get; set; }
    }
}
