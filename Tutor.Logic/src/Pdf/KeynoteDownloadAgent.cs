/*
 * Downloads lesson slide PDFs into a cache folder for each episode. The agent splits the requested
 * ids into those whose metadata is already in a process-wide map and those whose metadata must
 * first be fetched from the API service. Each id that is not already on disk becomes a
 * KeynoteDownloadWorkItem queued on a tiered thread pool. The work item tries the servers in
 * UrlFactory.ResourceServers one per attempt, lengthening the timeout as it goes, and logs start,
 * success, validation failure, timeout, retry and final failure events. It reports the outcome
 * through handlers that the agent forwards to its own handlers.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using GalaSoft.MvvmLight.Ioc;
using Tutor.Foundation.File.Simple;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.Json;
using Tutor.Foundation.ThreadManager;
using Tutor.Foundation.ThreadManager.Interface;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.API.Mockup;
using Tutor.Logic.ThreadManager;
using Tutor.Logic.URL;

namespace Tutor.Logic.Pdf
{
    /// <summary>
    /// One download job for one resource. Retries to the next server run by recursion on the same
    /// pool thread, and the cancel flag is checked between steps.
    /// </summary>
    class KeynoteDownloadWorkItem : TierWorkItemBase<EpisodeResourcePriority>
    {
        private const string WorkItemName = "KeynoteDownloadWorkItem";
        /// <summary>
        /// The base download timeout. DownloadOnePdf scales it by the attempt's position in the
        /// server list.
        /// </summary>
        static readonly int BaseTimeout = 10;
        private readonly string _resourceId;
        private readonly int _episodeId;
        private readonly Func<string, bool> _validator;
        private FileDownloader _downloader = null;
        /// <summary>
        /// Set by DoCancel and checked between steps of a download. DoWork clears it, so a canceled
        /// item can be run again.
        /// </summary>
        private bool _canceled = false;

        public Action<string, string> CompleteHandler { get; set; }
        public Action<string, string> FailedHandler { get; set; }

        public KeynoteDownloadWorkItem(string resourceId, int episodeId, EpisodeResourcePriority tier, Func<string, bool> validator)
            : base($"{WorkItemName}{resourceId}")
        {
            _resourceId = resourceId;
            _episodeId = episodeId;
            _validator = validator;
            Tier = tier;
        }

        protected ResourceServerItem[] GetResourceServers()
        {
            return UrlFactory.ResourceServers;
        }

        protected ResourceServerItem GetResourceServer(int retryCount)
        {
            // The retry count is used directly as an index: attempt 0 uses the first server,
            // attempt 1 the second, and so on.
            return GetResourceServers()[retryCount];
        }

        protected bool CanRetry(int retryCount)
        {
            // True while another server follows the current one. With 3 servers, attempts 0 and 1
            // can retry and attempt 2 cannot.
            return retryCount + 1 < GetResourceServers().Length;
        }

        protected void DownloadOnePdf(string resourceId, int episodeId, Func<string, bool> validator, int retryCount = 0)
        {
            if (_canceled) return;

            var fileName = GetKeynoteFileName(episodeId, resourceId);
            // A file already at the cache path counts as a completed download and is not checked
            // by the validator.
            if (File.Exists(fileName))
            {
                CompleteDownloadKeynote(fileName, resourceId);
                return;
            }

            if (_canceled) return;

            var resourceServer = GetResourceServer(retryCount);
            var baseUrl = UrlFactory.FormatPdfResourceUrl(resourceServer, episodeId, resourceId);
            // Logged only on the first attempt, so each resource produces one start event however
            // many servers are tried.
            if (retryCount == 0) RealTimeLog.RealTimeLogger.LogEvent("/liveInfo/derived/pdfDownloadStart", new Dictionary<string, string>() { { "resId", resourceId } }, logger: CommonLogger);

            if (_canceled) return;
            // Each attempt uses a new downloader, so the one from the previous attempt is disposed
            // before it is replaced.
            _downloader?.Dispose();
            // DoCancel may null the field from another thread, so this attempt keeps its own reference.
            var downloader = new FileDownloader(baseUrl, fileName) { FileValidator = validator};
            _downloader = downloader;
            long contentLength;
            string responseHeader;
            var timeout = BaseTimeout;

            // With 3 servers and a base of 10, attempt 0 gets 10, attempt 1 gets 20 and the last
            // attempt gets 100. With a single server, attempt 0 is already the last one and gets
            // 100.
            if (!CanRetry(retryCount))
            {
                timeout *= 10;
            }
            else if (retryCount > 0)
            {
                timeout *= retryCount + 1;
            }
            var result = downloader.DownloadSync(out contentLength, out responseHeader, timeout);

            switch (result)
            {
                case DownloadResult.Success:
                    // The event name records whether the server that answered is a CDN or the
                    // origin.
                    var cdnSucceedPath = resourceServer.IsCdnServer ? "/liveInfo/derived/pdfCDNValidateSucceed" : "/liveInfo/derived/pdfBackOriginValidateSucceed";
                    RealTimeLog.RealTimeLogger.LogEvent(cdnSucceedPath, new Dictionary<string, string>() { { "resId", resourceId }, { "baseUrl", baseUrl }, { "retry", retryCount.ToString() } }, logger: CommonLogger);
                    RealTimeLog.RealTimeLogger.LogEvent("/liveInfo/derived/pdfDownloadSucceed", new Dictionary<string, string>() { { "resId", resourceId } }, logger: CommonLogger);
                    CommonLogger.Info("Keynote Download OK: " + resourceId);
                    CompleteDownloadKeynote(fileName, resourceId);
                    break;

                // A file that fails validation is logged and then handled by the retry logic in
                // default, as a failed download.
                case DownloadResult.InvalidContent:
                    var cidnFailedPath = resourceServer.IsCdnServer ? "/liveInfo/derived/pdfCDNValidateFailed" : "/liveInfo/derived/pdfBackOriginValidateFailed";
                    RealTimeLog.RealTimeLogger.LogEvent(cidnFailedPath, new Dictionary<string, string>() { { "resId", resourceId }, { "baseUrl", baseUrl }, { "retry", retryCount.ToString() }, { "length", contentLength.ToString() }, { "header", responseHeader } }, logger: CommonLogger);
                    goto default;

                // A timeout is logged and then handled by the retry logic in default.
                case DownloadResult.TimedOut:
                    var cdnTimeoutPath = resourceServer.IsCdnServer ? "/liveInfo/derived/pdfCDNTimeout" : "/liveInfo/derived/pdfBackOriginTimeout";
                    RealTimeLog.RealTimeLogger.LogEvent(cdnTimeoutPath, new Dictionary<string, string>() { { "resId", resourceId }, { "baseUrl", baseUrl }, { "retry", retryCount.ToString() } }, logger: CommonLogger);
                    goto default;

                // A canceled download ends quietly, with no handler invoked.
                case DownloadResult.Canceled:
                    break;

                // Handles timeouts and every other result: it moves on to the next server while
                // one remains, and reports failure once the list is exhausted.
                default:
                    if (CanRetry(retryCount))
                    {
                        // Only a non-CDN server gets a 500 ms pause before the next server is
                        // tried.
                        if (!resourceServer.IsCdnServer)
                            Thread.Sleep(500); // wait 500 ms if it is Not CDN
                        RealTimeLog.RealTimeLogger.LogEvent("/liveInfo/derived/pdfDownloadRetry", new Dictionary<string, string>() { { "resId", resourceId }, { "retry", retryCount.ToString() }, { "url", baseUrl } }, logger: CommonLogger);
                        // The recursion depth is limited by the number of servers, because
                        // CanRetry stops at the last index.
                        DownloadOnePdf(resourceId, episodeId, validator, retryCount + 1);
                    }
                    else
                    {
                        RealTimeLog.RealTimeLogger.LogEvent("/liveInfo/derived/pdfDownloadFailed", new Dictionary<string, string>() { { "resId", resourceId }, { "url", baseUrl } }, logger: CommonLogger);
                        FailToDownloadKeynote(fileName, resourceId);
                    }
                    break;
            }
        }

        /// <summary>
        /// Creates the episode folder as a side effect. The resulting path is the cache folder,
        /// then the episode id, then the resource id used unchanged as the file name.
        /// </summary>
        public static string GetKeynoteFileName(int episodeId, string resourceId)
        {
            var folder = Path.Combine(FileHelper.GetPdfCacheFolder(), episodeId.ToString());
            FileHelper.CreateDirectory(folder);

            return Path.Combine(folder, resourceId);
        }

        /// <summary>
        /// Clears a previous cancellation and restores the old downloader before running again.
        /// After the run, the downloader is released.
        /// </summary>
        protected override void DoWork()
        {
            if (_canceled)
            {
                _canceled = false;
                _downloader?.Restore();
            }

            DownloadOnePdf(_resourceId, _episodeId, _validator);
            _downloader?.Dispose();
            _downloader = null;
        }

        /// <summary>
        /// Sets the flag first, so a DownloadOnePdf in progress stops at its next check, then
        /// cancels and releases the current downloader.
        /// </summary>
        protected override void DoCancel()
        {
            _canceled = true;
            _downloader?.Cancel();
            _downloader?.Dispose();
            _downloader = null;
        }

        protected void CompleteDownloadKeynote(string fileName, string resourceId)
        {
            CompleteHandler?.Invoke(fileName, resourceId);
        }

        protected void FailToDownloadKeynote(string fileName, string resourceId)
        {
            FailedHandler?.Invoke(fileName, resourceId);
        }
    }

    /// <summary>
    /// One agent per episode. Its handlers receive the file path and resource id of every resource
    /// it queues.
    /// </summary>
    public class KeynoteDownloadAgent
    {
        internal static ITierThreadPool<EpisodeResourcePriority> ThreadPool { get; set; } = TierThreadPoolManager.EpisodeResourceTierThreadPool;

        private static readonly IApiService ApiService = SimpleIoc.Default.GetInstance<IApiService>();
        /// <summary>
        /// Static, so metadata is shared by all agents and episodes and is keyed by resource id
        /// alone.
        /// </summary>
        private static ConcurrentDictionary<string, KeynoteResourceItemVo> _resourceMetaMap = new ConcurrentDictionary<string, KeynoteResourceItemVo>();

        private readonly int _episodeId;

        public Action<string, string> SingleKeynoteDownloadCompleteHandler { get; set; }
        public Action<string, string> SingleKeynoteDownloadFailedHandler { get; set; }

        public KeynoteDownloadAgent(int episodeId)
        {
            _episodeId = episodeId;
        }

        /// <summary>
        /// Example: for ids [a, b] where only a has metadata, a is queued at once with a validator.
        /// b's metadata is then requested: on success it is saved and b is queued with a validator,
        /// and on failure b is queued with no validator.
        /// </summary>
        public void TryDownloadKeynoteAfterFetchingMetaInfo(IEnumerable<string> resourceIds, EpisodeResourcePriority tier = EpisodeResourcePriority.Keynote, bool updateTier = true)
        {
            var satisfied = resourceIds.ToList();
            var withMetaIds = satisfied.Where(x => _resourceMetaMap.ContainsKey(x)).ToList();
            var noMeta = satisfied.Except(withMetaIds).ToList();
            if (withMetaIds.Count > 0)
            {
                var items = withMetaIds.Select(x => _resourceMetaMap[x]);
                DownloadKeynoteWithItems(items, tier, updateTier);
            }

            if (noMeta.Count > 0)
            {
                ApiService.GetKeynoteResourceItem(_episodeId, noMeta,
                    (List<KeynoteResourceItemVo> items) =>
                    {
                        SaveKeynoteMetaInfo(items);
                        DownloadKeynoteWithItems(items, tier, updateTier);
                    },
                    msg =>
                    {
                        // When the metadata request fails, downloads still go ahead without
                        // content validation.
                        DownloadKeynoteWithResourceIds(noMeta, tier, updateTier);
                    });
            }
        }

        protected void DownloadKeynoteWithItems(IEnumerable<KeynoteResourceItemVo> items, EpisodeResourcePriority tier, bool updateTier)
        {
            foreach (var item in items)
            {
                // Each validator closes over its own loop item, because the foreach variable is a
                // new variable on each pass.
                Func<string, bool> validator = (string fileName) => { return item.ValidateKeynoteResource(fileName); };
                DownloadOnePdf(item.ResourceId, tier, updateTier, validator);
            }
        }

        protected void DownloadKeynoteWithResourceIds(IEnumerable<string> resourceIds, EpisodeResourcePriority tier, bool updateTier)
        {
            var satisfiedIds = resourceIds.ToList();
            foreach (var resourceId in satisfiedIds)
            {
                DownloadOnePdf(resourceId, tier, updateTier, null);
            }
        }

        protected void SaveKeynoteMetaInfo(IEnumerable<KeynoteResourceItemVo> items)
        {
            foreach (var item in items)
            {
                // A later item with the same resource id replaces the earlier one.
                _resourceMetaMap[item.ResourceId] = item;
            }
        }

        protected void DownloadOnePdf(string resourceId,
            EpisodeResourcePriority tier, bool updateTier,
            Func<string, bool> validator)
        {
            var fileName = KeynoteDownloadWorkItem.GetKeynoteFileName(_episodeId, resourceId);
            // A cached file is reported at once on the caller's thread, and no work item is queued
            // for it.
            if (File.Exists(fileName))
            {
                SingleKeynoteDownloadCompleteHandler?.Invoke(fileName, resourceId);
                return;
            }

            var item = new KeynoteDownloadWorkItem(resourceId, _episodeId, tier, validator)
            {
                CompleteHandler = (f, r) =>
                {
                    SingleKeynoteDownloadCompleteHandler?.Invoke(f, r);
                },
                FailedHandler = (f, r) =>
                {
                    SingleKeynoteDownloadFailedHandler?.Invoke(f, r);
                }
            };

            // updateTier selects UpdateOption.UpdateTier instead of NoUpdate when the item is queued.
            ThreadPool.QueueWorkItem(item, updateTier ? UpdateOption.UpdateTier : UpdateOption.NoUpdate);
        }

        #region legacy

        [Obsolete("This method only exists for legacy Tutorial room and should not be called anymore. Call ClearAllWorkItem() on relative thread pools when needed instead.")]
        public static void CancelAll()
        {
            ((IWorkItemClearable)ThreadPool).ClearAllWorkItem();
        }

        #endregion
        /// <summary>
        /// Clears both handlers, so callbacks from items still queued or running become no-ops.
        /// </summary>
        public void Cleanup()
        {
            SingleKeynoteDownloadCompleteHandler = null;
            SingleKeynoteDownloadFailedHandler = null;
        }
    }
}
