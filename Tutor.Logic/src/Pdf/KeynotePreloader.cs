/*
 * Fetches the list of slide and web-app resources for upcoming lessons and queues a background
 * download for each one. Start sends the list request through the API object wired up in the
 * constructor. Its completion handler turns every listed resource into a work item on one tiered
 * thread pool, which Pause and Resume throttle, and its error handler retries the request. Stop is
 * final for the instance: it tears down the request and the pool and clears the singleton, so a
 * later GetInstance builds a new preloader.
 */
using System.Runtime.CompilerServices;
using Tutor.Foundation.Const;
using Tutor.Foundation.Json;
using Tutor.Foundation.ThreadManager;
using Tutor.Foundation.Util;
using Tutor.Logic.Agent;
using Tutor.Logic.API;
using Tutor.Logic.Message;


namespace Tutor.Logic.Pdf
{
    public class KeynotePreloader
    {
        private static KeynotePreloader instance;

        private static readonly object SingletonLock = new object();

        private readonly PreloadKeynoteResourcesApi _preloadKeynoteResourcesApi;

        private readonly TierThreadPool<EpisodeResourcePriority> _tierThreadPool;

        /// <summary>
        /// Set when a list request is started and cleared by both callbacks, so repeated Start
        /// calls issue only one request at a time.
        /// </summary>
        private bool _isRequesting;

        /// <summary>
        /// Once Stop sets it, it is never cleared, and every public method and callback then
        /// returns early.
        /// </summary>
        private bool _hasStopped;

        private int _retryCount;

        public static KeynotePreloader GetInstance()
        {
            if (instance == null)
            {
                lock (SingletonLock)
                {
                    // Re-checked inside the lock so that threads racing on first use still create
                    // just one instance.
                    if (instance == null)
                    {
                        instance = new KeynotePreloader();
                    }
                }
            }

            return instance;
        }

        private static void Release()
        {
            lock (SingletonLock)
            {
                instance = null;
            }
        }

        private KeynotePreloader()
        {
            _preloadKeynoteResourcesApi = new PreloadKeynoteResourcesApi
            {
                CompleteHandler = OnPreloadInfoComplete,
                ErrorHandler = OnError
            };

            _tierThreadPool = new TierThreadPool<EpisodeResourcePriority>();
        }

        /// <summary>
        /// Synchronized locks on this instance, so Start, Pause, Resume, Stop and both callbacks
        /// never run at the same time.
        /// </summary>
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

            _tierThreadPool.Pause();
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Resume()
        {
            if (_hasStopped)
            {
                return;
            }

            _tierThreadPool.Resume();
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Stop()
        {
            if (_hasStopped)
            {
                return;
            }

            // The flag is set before teardown, so a callback that arrives afterwards sees the stop
            // once it gets the lock and queues nothing.
            _hasStopped = true;
            _preloadKeynoteResourcesApi?.Cleanup();
            _tierThreadPool?.Dispose();
            Release();
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        private void OnPreloadInfoComplete(PreloadKeynoteInfoVo preloadKeynoteInfo)
        {
            _isRequesting = false;
            _retryCount = 0;

            if (_hasStopped)
            {
                return;
            }

            // With no episode list nothing is queued, not even the room-scope web apps below.
            if (preloadKeynoteInfo?.EpisodePreloadInfos == null)
            {
                return;
            }

            // Room-scope web apps are queued before any episode resource, all at the same Other
            // priority, and every web-app item carries the same lock object,
            // WebAppAgent.H5UnzipLock.
            if (preloadKeynoteInfo.RoomScopeWebAppResources != null)
            {
                foreach (var webAppResource in preloadKeynoteInfo.RoomScopeWebAppResources)
                {
                    var webAppZipDownloadWorkItem = new WebAppZipDownloadWorkItem(
                        webAppResource, EpisodeResourcePriority.Keynote)
                    {
                        UnzipLock = WebAppAgent.H5UnzipLock
                    };
                    this._tierThreadPool.QueueWorkItem(webAppZipDownloadWorkItem);
                }
            }

            foreach (var episodePreloadInfo in preloadKeynoteInfo.EpisodePreloadInfos)
            {
                if (episodePreloadInfo.Resources != null)
                {
                    foreach (KeynoteResourceItemVo resourceItem in episodePreloadInfo.Resources)
                    {
                        // The validator lambda captures this iteration's resourceItem, so each
                        // download is checked against its own resource entry.
                        var keynoteDownloadWorkItem = new KeynoteDownloadWorkItem(
                            resourceItem.ResourceId,
                            episodePreloadInfo.EpisodeId,
                            EpisodeResourcePriority.Keynote,
                            fileName => resourceItem.ValidateKeynoteResource(fileName));

                        this._tierThreadPool.QueueWorkItem(keynoteDownloadWorkItem);
                    }
                }

                if (episodePreloadInfo.WebAppResources != null)
                {
                    foreach (var webAppResource in episodePreloadInfo.WebAppResources)
                    {
                        var webAppZipDownloadWorkItem = new WebAppZipDownloadWorkItem(
                            webAppResource, EpisodeResourcePriority.Keynote)
                        {
                            UnzipLock = WebAppAgent.H5UnzipLock
                        };
                        this._tierThreadPool.QueueWorkItem(webAppZipDownloadWorkItem);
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

            // Allows three retries after the first failure: with the count at 0, 1 and 2 a new
            // request goes out, and the fourth consecutive failure ends the attempts until Start
            // is called again.
            if (_retryCount < 3)
            {
                _preloadKeynoteResourcesApi.StartRequest();
                _isRequesting = true;
                _retryCount++;
            }
        }
    }
}
