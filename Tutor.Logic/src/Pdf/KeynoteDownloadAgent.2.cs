/*
 * Downloads an episode's keynote PDFs through a shared prioritized thread pool and reports each
 * finished or failed resource through two caller-set callbacks. The caller passes resource ids to
 * TryDownloadKeynoteAfterFetchingMetaInfo. Ids whose metadata is already in the static map are
 * downloaded with a per-item validator. The rest are first looked up through the API service. On
 * success their metadata is cached and they are downloaded with validators; on failure they are
 * downloaded without any. Both the metadata map and the thread pool are static, so every agent
 * instance shares them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GalaSoft.MvvmLight.Ioc;
using Tutor.Foundation.File.Simple;
using Tutor.Foundation.Json;
using Tutor.Foundation.ThreadManager;
using Tutor.Foundation.ThreadManager.Interface;
using Tutor.Foundation.Util;
using Tutor.Logic.API.Mockup;
using Logger = Tutor.Foundation.Util.Logger;

namespace Tutor.Logic.Pdf
{

    public class KeynoteDownloadAgent
    {
        /// <summary>
        /// Shared by every agent, so CancelAll clears work queued by all of them; it is settable so
        /// another pool can be swapped in.
        /// </summary>
        internal static ITierThreadPool ThreadPool { get; set; } = new TierThreadPool();

        private readonly int _episodeId;

        /// <summary>
        /// Keyed only by resource id, not by episode, and kept for the process lifetime; entries
        /// are added or overwritten but never removed.
        /// </summary>
        private static ConcurrentDictionary<string, KeynoteResourceItemVo> _resourceMetaMap =
            new ConcurrentDictionary<string, KeynoteResourceItemVo>();
        private static readonly IApiService ApiService = SimpleIoc.Default.GetInstance<IApiService>();

        /// <summary>
        /// Called with (file path, resource id) from the caller's thread when the file already
        /// exists, otherwise from a pool thread.
        /// </summary>
        public Action<string, string> SingleKeynoteDownloadCompleteHandler { get; set; }
        public Action<string, string> SingleKeynoteDownloadFailedHandler { get; set; }

        public KeynoteDownloadAgent(int episodeId)
        {
            _episodeId = episodeId;
        }


        public void TryDownloadKeynoteAfterFetchingMetaInfo(IEnumerable<string> resourceIds, Tier tier = Tier.Lowest, bool updateTier = true)
        {
            var ids = resourceIds.ToList();
            // Duplicates survive here but not in noMeta, because Except yields distinct values:
            // for ids [a, b, b] with only a cached, resWithMeta is [a] and noMeta is [b].
            var resWithMeta = ids.Where(x => _resourceMetaMap.ContainsKey(x)).ToList();
            var noMeta = ids.Except(resWithMeta).ToList();

            if (resWithMeta.Count > 0)
            {
                IEnumerable<KeynoteResourceItemVo> items = resWithMeta.Select(x =>
                        _resourceMetaMap[x]);
                DownloadKeynoteWithItems(items, tier, updateTier);
            }

            // Cached ids are queued before the metadata request is made, so they can start
            // downloading while the lookup is still pending.
            if (noMeta.Count > 0)
            {
                ApiService.GetKeynoteResourceItem(
                    _episodeId,
                    noMeta,
                    (items) =>
                    {
                        SaveKeynoteMetaInfo(items);
                        // Only resources present in the returned items are queued here, so an id
                        // the service omits is not downloaded at all.
                        DownloadKeynoteWithItems(items, tier, updateTier);
                    },
                    (msg) =>
                    {
                        // If the lookup fails, the downloads still go ahead without validation
                        // rather than being dropped.
                        DownloadKeynoteWithResourceIds(noMeta, tier, updateTier);
                    });
            }
        }


        protected void DownloadKeynoteWithItems(IEnumerable<KeynoteResourceItemVo> items, Tier tier, bool updateTier)
        {
            foreach (var item in items)
            {
                // Each iteration captures its own item, so every validator checks against the
                // metadata of the resource it was queued for.
                Func<string, bool> validator = (fileName) =>
                {
                    return item.ValidateKeynoteResource(fileName);
                };

                DownloadOnePdf(item.ResourceId, tier, updateTier, validator);
            }
        }

        protected void DownloadKeynoteWithResourceIds(IEnumerable<string> resourceIds, Tier tier, bool updateTier)
        {
            foreach (var id in resourceIds.ToList())
            {
                DownloadOnePdf(id, tier, updateTier, null);
            }
        }

        protected void SaveKeynoteMetaInfo(IEnumerable<KeynoteResourceItemVo> items)
        {
            foreach (var item in items)
            {
                _resourceMetaMap[item.ResourceId] = item;
            }
        }

        /// <summary>
        /// Both download paths end here; the validator may be null, in which case no content check
        /// is configured.
        /// </summary>
        protected void DownloadOnePdf(string resourceId, Tier tier, bool updateTier, Func<string, bool> validator)
        {
            var fileName = KeynoteDownloadWorkItem.GetKeynoteFileName(_episodeId, resourceId);
            // A file already in the cache is reported as complete at once, on the calling thread,
            // and no work item is queued.
            if (File.Exists(fileName))
            {
                SingleKeynoteDownloadCompleteHandler?.Invoke(fileName, resourceId);
                return;
            }

            // The handlers are wrapped so they read the agent's properties when invoked, not when
            // queued; after Cleanup nulls them, late results are dropped silently.
            ThreadPool.QueueWorkItem(
                new KeynoteDownloadWorkItem(resourceId, _episodeId, tier, validator)
                {
                    CompleteHandler = (f, r) => { SingleKeynoteDownloadCompleteHandler?.Invoke(f, r); },
                    FailedHandler = (f, r) => { SingleKeynoteDownloadFailedHandler?.Invoke(f, r); },
                }, updateTier);
        }

        /// <summary>
        /// Static and pool-wide, so it cancels queued keynote downloads for every episode, not only
        /// this agent's.
        /// </summary>
        public static void CancelAll()
        {
            ((IWorkItemClearable)ThreadPool).ClearAllWorkItem();
        }

        /// <summary>
        /// 清理不用的属性和字段
        /// </summary>
        public void Cleanup()
        {
            // No queued work item is cancelled here; those items keep running but find no handler
            // to report to.
            SingleKeynoteDownloadCompleteHandler = null;
            SingleKeynoteDownloadFailedHandler = null;
        }
    }
}
