/*
 * A lazily created singleton that fetches preload information through the API object, then queues
 * lowest-tier download work items for each episode's keynote resources and web app zips on its own
 * tier thread pool. Start sends the request unless one is already in flight. The completion
 * callback fans the reply out into work items, and the error callback re-sends the request up to
 * three times. Stop is final: it clears the singleton so a later GetInstance builds a new
 * preloader. Every public method and callback is synchronized on the instance, so they never
 * interleave over the shared flags.
 */
using System.Runtime.CompilerServices;
using Amib.Threading;
using Tutor.Foundation.File.Simple;
using Tutor.Foundation.ThreadManager;
using Tutor.Foundation.ThreadManager.Interface;
using Tutor.Logic.API;
using Tutor.Logic.Agent;
using Tutor.Logic.Message;
using Logger = Tutor.Foundation.Util.Logger;

namespace Tutor.Logic.Pdf
{
    public class KeynotePreloader
    {
        private static KeynotePreloader instance;

        /// <summary>
        /// 如果App由于是意外关闭则Instance需要被释放
        /// </summary>
        public static KeynotePreloader GetInstance()
        {
            // The outer check skips the lock once the instance exists; the inner check keeps two
            // threads that both saw null from creating two instances.
            if (instance == null)
            {
                lock (typeof(KeynotePreloader))
                {
                    if (instance == null)
                    {
                        instance = new KeynotePreloader();
                    }
                }
            }
            return instance;
        }


        /// <summary>
        /// 释放Preloader对象
        /// </summary>
        private static void Release()
        {
            // Takes the same type lock as GetInstance, so creation and clearing cannot interleave.
            lock (typeof(KeynotePreloader))
            {
                instance = null;
            }
        }

        private readonly PreloadKeynoteResourcesApi _preloadKeynoteResourcesApi;
        private readonly TierThreadPool _tierThreadPool;
        /// <summary>
        /// Stays true while a request is outstanding, which stops Start from issuing overlapping
        /// requests.
        /// </summary>
        private bool _isRequesting;
        /// <summary>
        /// Once set, every method and callback returns early.
        /// </summary>
        private bool _hasStopped;
        /// <summary>
        /// Counts consecutive failed requests; a completed request resets it.
        /// </summary>
        private int _retryCount;

        private KeynotePreloader()
        {
            // Both handlers are synchronized, so replies are serialized with Start, Stop, Pause
            // and Resume.
            _preloadKeynoteResourcesApi = new PreloadKeynoteResourcesApi()
            {
                CompleteHandler = OnPreloadInfoComplete,
                ErrorHandler = OnError
            };
            _tierThreadPool = new TierThreadPool();
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Start()
        {
            if (_hasStopped)
            {
                return;
            }
            if (!_isRequesting)
            {
                _preloadKeynoteResourcesApi.StartRequest();
                _isRequesting = true;
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Pause()
        {
            if (_hasStopped)
            {
                return;
            }
            _tierThreadPool?.Pause();
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Resume()
        {
            if (_hasStopped)
            {
                return;
            }
            _tierThreadPool?.Resume();
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Stop()
        {
            if (_hasStopped)
            {
                return;
            }
            // Set before cleanup, so a callback that arrives afterwards returns without queuing
            // work or retrying.
            _hasStopped = true;
            _preloadKeynoteResourcesApi?.Cleanup();
            _tierThreadPool?.Dispose();
            // Drops the stopped object, so GetInstance no longer returns it.
            KeynotePreloader.Release();
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        private void OnPreloadInfoComplete(Foundation.Json.PreloadKeynoteInfoVo preloadKeynoteInfo)
        {
            // These are cleared before the null checks, so even an empty reply lets a later Start
            // request again.
            _isRequesting = false;
            _retryCount = 0;

            if (_hasStopped || preloadKeynoteInfo == null || preloadKeynoteInfo.EpisodePreloadInfos == null)
            {
                return;
            }

            foreach (var episodePreloadInfo in preloadKeynoteInfo.EpisodePreloadInfos)
            {
                if (episodePreloadInfo.RoomScopeWebAppResources != null)
                {
                    foreach (var webAppInfo in episodePreloadInfo.RoomScopeWebAppResources)
                    {
                        _tierThreadPool.QueueWorkItem(new WebAppZipDownloadWorkItem(webAppInfo, Tier.Lowest));
                    }
                }

                if (episodePreloadInfo.Resources != null)
                {
                    foreach (var resourceItem in episodePreloadInfo.Resources)
                    {
                        // The lambda captures this iteration's resourceItem, so each download is
                        // checked by its own resource's validator.
                        _tierThreadPool.QueueWorkItem(new KeynoteDownloadWorkItem(
                            resourceItem.ResourceId,
                            episodePreloadInfo.EpisodeId,
                            Tier.Lowest,
                            (fileName) =>
                            {
                                return resourceItem.ValidateKeynoteResource(fileName);
                            }));
                    }
                }
                if (episodePreloadInfo.WebAppResources != null)
                {
                    foreach (var webAppInfo in episodePreloadInfo.WebAppResources)
                    {
                        _tierThreadPool.QueueWorkItem(new WebAppZipDownloadWorkItem(webAppInfo, Tier.Lowest));
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        private void OnError(ApiErrorMessage httpMessage)
        {
            _isRequesting = false;

            if (_hasStopped)
            {
                return;
            }

            // Trace: the first failure sees 0 and retries, leaving the count at 1. When the third
            // retry fails, the count is 3, so no request is sent. _isRequesting stays false, which
            // lets Start try again.
            if (_retryCount < 3)
            {
                _preloadKeynoteResourcesApi.StartRequest();
                _isRequesting = true;
                _retryCount++;
            }
        }
    }
}
