/*
 * Describes one course material file attached to an episode: its resource ID, file name, format,
 * size, storage URL, creation time, episode ID and name, and its sequence number, all parsed from
 * JSON. Every property raises a change notification through Set only when its value actually
 * changes. CreatedTime is the one field read through a custom converter; the rest use Json.NET's
 * default handling.
 */
using System;
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// 情境课件值对象
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class EpisodeMaterialVo : ObservableObject
    {
        private string _resourceId;
        private string _filename;
        private string _format;
        private int _size;
        private string _url;
        private DateTime _createdTime;
        private int _episodeId;
        private string _episodeName;
        private int _ordinal;

        /// <summary>
        /// ID
        /// </summary>
        [JsonProperty(PropertyName = "resourceId", NullValueHandling = NullValueHandling.Ignore)]
        public string ResourceId
        {
            get { return _resourceId; }
            // A string ID, so Set compares it by value; a null resourceId in the JSON leaves it
            // null.
            set { Set(() => ResourceId, ref _resourceId, value); }
        }

        /// <summary>
        /// 文件名
        /// </summary>
        [JsonProperty(PropertyName = "filename", NullValueHandling = NullValueHandling.Ignore)]
        public string Filename
        {
            get { return _filename; }
            set { Set(() => Filename, ref _filename, value); }
        }

        /// <summary>
        /// 格式
        /// </summary>
        [JsonProperty(PropertyName = "format", NullValueHandling = NullValueHandling.Ignore)]
        public string Format
        {
            get { return _format; }
            set { Set(() => Format, ref _format, value); }
        }

        /// <summary>
        /// 尺寸
        /// </summary>
        [JsonProperty(PropertyName = "size", NullValueHandling = NullValueHandling.Ignore)]
        public int Size
        {
            get { return _size; }
            // Held as an int, so a size in the JSON beyond Int32 range makes the parse fail
            // instead of being stored.
            set { Set(() => Size, ref _size, value); }
        }

        /// <summary>
        /// 存储路径
        /// </summary>
        [JsonProperty(PropertyName = "url", NullValueHandling = NullValueHandling.Ignore)]
        public string Url
        {
            get { return _url; }
            // Kept as the raw string from JSON; nothing here parses or checks it as a URI.
            set { Set(() => Url, ref _url, value); }
        }

        /// <summary>
        /// 创建时间
        /// </summary>
        [JsonConverter(typeof(MillisecondEpochLocalTimeConverter))]
        [JsonProperty(PropertyName = "createdTime", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime CreatedTime
        {
            get { return _createdTime; }
            // Read through MillisecondEpochLocalTimeConverter rather than Json.NET's default date
            // parsing; if createdTime is absent the field stays DateTime.MinValue.
            set { Set(() => CreatedTime, ref _createdTime, value); }
        }

        /// <summary>
        /// 情境ID
        /// </summary>
        [JsonProperty(PropertyName = "episodeId", NullValueHandling = NullValueHandling.Ignore)]
        public int EpisodeId
        {
            get { return _episodeId; }
            set { Set(() => EpisodeId, ref _episodeId, value); }
        }

        /// <summary>
        /// 情境名称
        /// </summary>
        [JsonProperty(PropertyName = "episodeName", NullValueHandling = NullValueHandling.Ignore)]
        public string EpisodeName
        {
            get { return _episodeName; }
            set { Set(() => EpisodeName, ref _episodeName, value); }
        }

        /// <summary>
        /// 序号
        /// </summary>
        [JsonProperty(PropertyName = "ordinal", NullValueHandling = NullValueHandling.Ignore)]
        public int Ordinal
        {
            get { return _ordinal; }
            // Nothing here sorts materials or keeps ordinals unique; the value is only stored.
            set { Set(() => Ordinal, ref _ordinal, value); }
        }
    }
}
