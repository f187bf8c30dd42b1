/*
 * GETs the chat style data: the number of the latest style version, and the style record of one
 * version.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    /// <summary>
    /// The reply is a bare int. StyleAgent.DownloadLatestStyle forwards it to DownloadStyle to
    /// fetch that version's records.
    /// </summary>
    public class LatestStyleVersionApi : BaseGetApi<int>
    {
        protected override string RequestUrl => UrlFactory.FormatGetLatestStyleUrl();
    }

    /// <summary>
    /// Fetches the whole style record of the version given to the constructor.
    /// </summary>
    public class StyleApi : BaseGetApi<StyleVo>
    {
        private readonly int _version;

        public StyleApi(int version)
        {
            _version = version;
        }

        protected override string RequestUrl => UrlFactory.FormatGetStyleUrl(_version);
    }

    /// <summary>
    /// OptIn means only members marked JsonProperty are read or written. NullValueHandling.Ignore
    /// makes a JSON null leave a property at its default, so int fields stay 0 and lists stay null.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class StyleVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "version")]
        public int Version { get; set; }

        /// <summary>
        /// StyleAgent.FindStyle takes the first entry whose StyleType matches, so duplicates after
        /// the first are never used.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "styles")]
        public List<StyleItemVo> Styles { get; set; }

        /// <summary>
        /// Only the latest downloaded version's list is consulted, by StyleAgent.GetMessageColor.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "messageColors")]
        public List<MessageColorVo> MessageColors { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class StyleItemVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "styleType")]
        public int StyleType { get; set; }

        /// <summary>
        /// A colour string parsed by WPF's ColorConverter in StyleAgent; null or empty yields no
        /// brush.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "nicknameColor")]
        public string NicknameColor { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "iconImageId")]
        public string IconImageId { get; set; }

        /// <summary>
        /// Serves as the height in the icon URL, as the decode height, and as part of the icon
        /// cache key.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "iconHeight")]
        public int IconHeight { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class MessageColorVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "role")]
        public int Role { get; set; }

        /// <summary>
        /// Together with Role, this selects the entry; only Value is turned into a brush.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "color")]
        public int Color { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "value")]
        public string Value { get; set; }
    }
}
