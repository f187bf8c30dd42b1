using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// 图片对象
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ImageVo
    {
        /// <summary>
        /// 图片的ID
        /// </summary>
        [JsonProperty(PropertyName = "imageId", NullValueHandling = NullValueHandling.Ignore)]
        public string ImageId { get; set; }

        /// <summary>
        /// 图片高度
        /// </summary>
        [JsonProperty(PropertyName = "height", NullValueHandling = NullValueHandling.Ignore)]
        public int Height { get; set; }

        /// <summary>
        /// 图片宽度
        /// </summary>
        [JsonProperty(PropertyName = "width", NullValueHandling = NullValueHandling.Ignore)]
        public int Width { get; set; }

        /// <summary>
        /// 图片文件大小
        /// </summary>
        [JsonProperty(PropertyName = "size", NullValueHandling = NullValueHandling.Ignore)]
        public long Size { get; set; }
    }
}
