/*
 * Describes what the client fetches ahead of lessons: a root object with an update stamp, a list
 * of per-episode entries, and a list of web-app resources that apply to the whole room. Each
 * episode entry pairs its EpisodeId with keynote resource items and its own web-app resources.
 * WebAppResourceVo is shared by both levels. The two outer classes bind only their JsonProperty
 * members, under the names given there. WebAppResourceVo has no such attributes and binds by its
 * C# property names.
 */
using System.Collections.Generic;
using Convert = System.Convert;
using DateTime = System.DateTime;
using Newtonsoft.Json;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Ioc;
using Tutor.Foundation.Interface;

namespace Tutor.Foundation.Json {
    /// <summary>
    ///     伴学预加载信息
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class PreloadKeynoteInfoVo : ObservableObject {
        /// <summary>
        ///     伴学资源更新的时间，主要用于伴学资源更新判断逻辑
        /// </summary>
        private long _updatedTime;

        /// <summary>
        /// UpdatedTime is kept as the raw long from JSON, with no date conversion like the DateTime
        /// properties elsewhere. A missing or null value leaves it at 0.
        /// </summary>
        [JsonProperty(PropertyName = "updatedTime", NullValueHandling = NullValueHandling.Ignore)]
        public long UpdatedTime {
            get { return _updatedTime; }
            set { Set(ref _updatedTime, value); }
        }

        /// <summary>
        ///     Episode伴学资源
        /// </summary>
        private List<EpisodePreloadInfoVo> _episodePreloadInfos;

        /// <summary>
        /// A null or absent list leaves the property null, not empty, so readers must guard before
        /// iterating. Adding to or removing from the list in place raises no PropertyChanged,
        /// because Set compares references.
        /// </summary>
        [JsonProperty(PropertyName = "episodePreloadInfos", NullValueHandling = NullValueHandling.Ignore)]
        public List<EpisodePreloadInfoVo> EpisodePreloadInfos {
            get { return _episodePreloadInfos; }
            set { Set(ref _episodePreloadInfos, value); }
        }

        /// <summary>
        ///     课程级别的Web App资源
        /// </summary>
        private List<WebAppResourceVo> _roomScopeWebAppResources;

        [JsonProperty(PropertyName = "roomScopeWebAppResources", NullValueHandling = NullValueHandling.Ignore)]
        public List<WebAppResourceVo> RoomScopeWebAppResources {
            get { return _roomScopeWebAppResources; }
            set { Set(ref _roomScopeWebAppResources, value); }
        }
    }

    /// <summary>
    ///     Episode伴学预加载信息
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class EpisodePreloadInfoVo : ObservableObject {
        /// <summary>
        ///     EpisodeId
        /// </summary>
        private int _episodeId;

        [JsonProperty(PropertyName = "episodeId", NullValueHandling = NullValueHandling.Ignore)]
        public int EpisodeId {
            get { return _episodeId; }
            set { Set(ref _episodeId, value); }
        }

        /// <summary>
        ///     课件资源列表
        /// </summary>
        private List<KeynoteResourceItemVo> _resources;

        [JsonProperty(PropertyName = "resources", NullValueHandling = NullValueHandling.Ignore)]
        public List<KeynoteResourceItemVo> Resources {
            get { return _resources; }
            set { Set(ref _resources, value); }
        }

        /// <summary>
        ///     Episode级别的Web App资源
        /// </summary>
        private List<WebAppResourceVo> _webAppResources;

        /// <summary>
        /// Episode-level web apps are kept apart from RoomScopeWebAppResources on the parent
        /// object; nothing here merges the two lists.
        /// </summary>
        [JsonProperty(PropertyName = "webAppResources", NullValueHandling = NullValueHandling.Ignore)]
        public List<WebAppResourceVo> WebAppResources {
            get { return _webAppResources; }
            set { Set(ref _webAppResources, value); }
        }

        /// <summary>
        /// 与episode无关，后端用来下载speedWords、Writing的appconfig
        /// </summary>
        [JsonProperty(PropertyName = "roomScopeWebAppResources", NullValueHandling = NullValueHandling.Ignore)]
        public List<WebAppResourceVo> RoomScopeWebAppResources { get; set; }
    }

    /// <summary>
    ///     Web App 资源信息
    /// </summary>
    public class WebAppResourceVo : ObservableObject, IAppBoxInfo {
        /// <summary>
        ///     App ID
        /// </summary>
        private int _appId;

        /// <summary>
        /// Without JsonObject or JsonProperty attributes, Newtonsoft uses its default opt-out rules
        /// here. Every public property is read by matching JSON names case-insensitively, so appId
        /// fills AppId, and is written back under the C# name AppId. Renaming a property therefore
        /// changes its wire name.
        /// </summary>
        public int AppId {
            get { return _appId; }
            set { Set(ref _appId, value); }
        }

        /// <summary>
        ///     App 版本
        /// </summary>
        private int _appVersion;

        public int AppVersion {
            get { return _appVersion; }
            set { Set(ref _appVersion, value); }
        }

        /// <summary>
        ///     应用配置ID
        /// </summary>
        private string _appConfigId;

        public string AppConfigId {
            get { return _appConfigId; }
            set { Set(ref _appConfigId, value); }
        }

        /// <summary>
        ///     Web App 访问地址
        /// </summary>
        private string _appUrl;

        public string AppUrl {
            get { return _appUrl; }
            set { Set(ref _appUrl, value); }
        }

        /// <summary>
        ///     Web App 配置地址
        /// </summary>
        private string _appConfigUrl;

        public string AppConfigUrl {
            get { return _appConfigUrl; }
            set { Set(ref _appConfigUrl, value); }
        }
    }
}
