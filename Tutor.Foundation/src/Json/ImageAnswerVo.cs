/*
 * Answer form for image answers, holding a list of ImageVo descriptions. Set notices only when a
 * new list is assigned, not when items are added to the current one.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ImageAnswerVo : AnswerVo
    {
        private List<ImageVo> _images;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "images")]
        public List<ImageVo> Images
        {
            get { return _images; }
            set { Set(ref _images, value, "Images"); }
        }
    }
}
