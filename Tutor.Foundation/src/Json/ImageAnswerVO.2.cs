using Newtonsoft.Json;
using System.Collections.Generic;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// 图片答案
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ImageAnswerVo : AnswerVo
    {
        /// <summary>
        /// 学生答案中的图片
        /// </summary>
        [JsonProperty(PropertyName = "images", NullValueHandling = NullValueHandling.Ignore)]
        public List<ImageVo> Images { get; set; }
    }
}
