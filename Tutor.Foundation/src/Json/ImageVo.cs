/*
 * Describes one uploaded image by its string id, height, width and size. ImageAnswerVo refers to
 * images through this type.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ImageVo : ObservableObject
    {
        private string _imageId;
        /// <summary>
        /// Missing or null dimensions stay 0 because of NullValueHandling.Ignore, so a
        /// width-to-height ratio needs a check for 0.
        /// </summary>
        private int _height;
        private int _width;
        /// <summary>
        /// Stored as a long, so sizes past the int range still fit. No unit is applied here.
        /// </summary>
        private long _size;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "imageId")]
        public string ImageId
        {
            get { return _imageId; }
            set { Set(ref _imageId, value, "ImageId"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "height")]
        public int Height
        {
            get { return _height; }
            set { Set(ref _height, value, "Height"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "width")]
        public int Width
        {
            get { return _width; }
            set { Set(ref _width, value, "Width"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "size")]
        public long Size
        {
            get { return _size; }
            set { Set(ref _size, value, "Size"); }
        }
    }
}
