/*
 * Lists what to preload for lesson episodes. A top-level timestamp wraps one entry per episode,
 * and each entry names its keynote resources and the web apps to fetch. Web apps appear in two
 * lists: one tied to the episode and one room-wide. Both lists use WebAppResourceVo.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class PreloadKeynoteInfoVo
    {
        /// <summary>
        /// A raw long with no converter, unlike the DateTime fields elsewhere that use
        /// MillisecondEpochLocalTimeConverter.
        /// </summary>
        [JsonProperty(PropertyName = "updatedTime", NullValueHandling = NullValueHandling.Ignore)]
        public long UpdatedTime { get; set; }

        /// <summary>
        /// 小节预加载信息
        /// </summary>
        [JsonProperty(PropertyName = "episodePreloadInfos", NullValueHandling = NullValueHandling.Ignore)]
        public List<EpisodePreloadInfoVo> EpisodePreloadInfos { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class EpisodePreloadInfoVo
    {
        /// <summary>
        /// 小节id
        /// </summary>
        [JsonProperty(PropertyName = "episodeId", NullValueHandling = NullValueHandling.Ignore)]
        public int EpisodeId { get; set; }

        /// <summary>
        /// 素材列表
        /// </summary>
        [JsonProperty(PropertyName = "resources", NullValueHandling = NullValueHandling.Ignore)]
        public List<KeynoteResourceItemVo> Resources { get; set; }

        /// <summary>
        /// Web apps for this episode, kept apart from the room-scope list below.
        /// </summary>
        [JsonProperty(PropertyName = "webAppResources", NullValueHandling = NullValueHandling.Ignore)]
        public List<WebAppResourceVo> WebAppResources { get; set; }

        /// <summary>
        /// 与episode无关，后端用来下载speedWords、Writing的appconfig
        /// </summary>
        [JsonProperty(PropertyName = "roomScopeWebAppResources", NullValueHandling = NullValueHandling.Ignore)]
        public List<WebAppResourceVo> RoomScopeWebAppResources { get; set; }
    }

    /// <summary>
    /// Has no JsonObject or JsonProperty attributes, so Json.NET maps every public property under
    /// its own name, such as "AppId". When reading, a key such as "appId" still matches, because
    /// Json.NET falls back to a case-insensitive name match.
    /// </summary>
    public class WebAppResourceVo : Interface.IAppBoxInfo
    {
        public int AppId { get; set; }

        public int AppVersion { get; set; }

        public string AppConfigId { get; set; }

        public string AppUrl { get; set; }

        public string AppConfigUrl { get; set; }
    }
}
