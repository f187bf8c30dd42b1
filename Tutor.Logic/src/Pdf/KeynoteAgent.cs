/*
 * Downloads an episode's slide files through a KeynoteDownloadAgent. As each file arrives, it can
 * save page thumbnails and viewer images, then passes the result to the caller's handlers. A full
 * keynote is queued at low priority, while PrioritizeCurrentKeynote re-queues the shown page and
 * its neighbours at higher priorities. When thumbnails are wanted, the page map built from the
 * keynote info must be in place before downloads finish, because the completion callback looks
 * resources up in it. Viewer images are saved on a background pool thread, which also counts
 * finished resources and reports progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Tutor.Foundation.Const;
using Tutor.Foundation.File.Simple;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto.Interface;
using Tutor.Foundation.ThreadManager;
using Tutor.Foundation.Util;
using Tutor.Foundation.Util.Extension;
using Tutor.Logic.Pdf;
using Tutor.Logic.ViewModel;

namespace Tutor.Logic.Pdf
{
    public class KeynoteAgent : ICleanupable
    {
        #region members

        /// <summary>
        /// Raises OnSingleKeynoteDownloadComplete and OnSingleKeynoteDownloadFailed. Cleanup sets
        /// it to null, after which the Download methods can no longer be used.
        /// </summary>
        private KeynoteDownloadAgent _keynoteDownloadAgent;
        /// <summary>
        /// Static, so one lock is shared by every instance. It guards the increments of
        /// _resourceDownloaded made on pool threads.
        /// </summary>
        private static object _lock = new object();
        private readonly int _episodeId;
        private readonly bool _saveThumbnails;
        private readonly bool _saveViewerImages;
        /// <summary>
        /// Maps a resource id to every page drawn from it, since several pages can share one file.
        /// UpdateResourcePageMap replaces it as a whole, and the completion callback reads it.
        /// </summary>
        private Dictionary<string, List<KeynotePageResource>> _resourcePageMap = new Dictionary<string, List<KeynotePageResource>>();
        /// <summary>
        /// Running count of resources whose viewer images were saved, reported as the last argument
        /// of DownloadProgressUpdateHandler.
        /// </summary>
        private int _resourceDownloaded;

        public Action<string, string> SingleKeynoteCompleteHandler { get; set; }
        public Action<string, string> SingleKeynoteFailedHandler { get; set; }
        public Action<string, int, int> DownloadProgressUpdateHandler { get; set; }
        public Action<string> ViewerKeynoteFailedHandler { get; set; }

        #endregion

        #region constructors

        public KeynoteAgent(int episodeId, bool saveThumbnails, bool saveViewerImages = false)
        {
            _keynoteDownloadAgent = new KeynoteDownloadAgent(episodeId)
                                    {
                                        SingleKeynoteDownloadCompleteHandler =
                                            OnSingleKeynoteDownloadComplete,
                                        SingleKeynoteDownloadFailedHandler =
                                            OnSingleKeynoteDownloadFailed
                                    };
            _episodeId = episodeId;
            _saveThumbnails = saveThumbnails;
            _saveViewerImages = saveViewerImages;
        }

        #endregion


        #region public methods

        /// <summary>
        /// Queues the given ids at Keynote priority. Unlike DownloadKeynoteWithKeynoteInfo, it
        /// does not rebuild the page map.
        /// </summary>
        public void DownloadKeynoteWithResouceIds(List<string> resourceIds)
        {
            _keynoteDownloadAgent.TryDownloadKeynoteAfterFetchingMetaInfo(resourceIds,
                                                                          EpisodeResourcePriority.Keynote,
                                                                          false);
        }
        public void DownloadKeynoteWithKeynoteInfo(IKeynoteInfoProto keynoteInfo)
        {
            // Pages with a blank resource id have no file to fetch and are dropped.
            var keynoteResourceIds = keynoteInfo.PagesCopy.Select(p => p.ResourceId)
                                                .Where(x => !string.IsNullOrWhiteSpace(x));

            // The map is swapped in before the downloads are queued, so the completion callback
            // can find each resource's pages.
            if (_saveThumbnails)
                UpdateResourcePageMap(keynoteInfo, _episodeId);

            _keynoteDownloadAgent.TryDownloadKeynoteAfterFetchingMetaInfo(keynoteResourceIds,
                                                                          EpisodeResourcePriority.Keynote,
                                                                          false);
        }

        public void PrioritizeCurrentKeynote(IKeynoteInfoProto keynoteInfo, int currentPageId)
        {
            // Only pages with a resource id are kept, so the indices below count positions among
            // downloadable pages, not in the full deck.
            var keynotePages = keynoteInfo?.PagesCopy.FindAll(x => !string.IsNullOrWhiteSpace(x.ResourceId));
            var currentPage = keynotePages?.FirstOrDefault(x => x.Id == currentPageId);
            // Returns without queuing anything when keynoteInfo is null, or when the page is
            // absent or has no resource id.
            if (currentPage == null)
                return;


            var currentIndex = keynotePages.IndexOf(currentPage);
            var just = new List<string>();
            var closed = new List<string>();
            var close20 = new List<string>();
            just.Add(currentPage.ResourceId);
            // Visits offsets -2, -1 and +1 from the current index, because the upper bound is
            // exclusive and the current index is skipped. Example: currentIndex 5 gives indices 3,
            // 4 and 6; 4 and 6 go to closed, 3 goes to close20. Indices off either end of the list
            // are skipped.
            for (var index = currentIndex - 2; index < currentIndex + 2; index++)
            {
                if (index >= 0 && index < keynotePages.Count && index != currentIndex)
                {
                    if (Math.Abs(index - currentIndex) == 1)
                    {
                        if (!string.IsNullOrEmpty(keynotePages[index].ResourceId))
                            closed.Add(keynotePages[index].ResourceId);
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(keynotePages[index].ResourceId))
                            close20.Add(keynotePages[index].ResourceId);
                    }
                }
            }

            // Queued in the order current, nearby, other, each with its own priority and with the
            // last flag true, unlike the bulk download calls. The null-conditional calls make this
            // a no-op after Cleanup.
            _keynoteDownloadAgent?.TryDownloadKeynoteAfterFetchingMetaInfo(just,
                                                                           EpisodeResourcePriority.CurrentKeynote, true);

            _keynoteDownloadAgent?.TryDownloadKeynoteAfterFetchingMetaInfo(closed,
                                                                           EpisodeResourcePriority.AdjacentKeynote, true);

            _keynoteDownloadAgent?.TryDownloadKeynoteAfterFetchingMetaInfo(close20,
                                                                           EpisodeResourcePriority.Keynote, true);
        }

        #endregion

        #region callbacks

        private void OnSingleKeynoteDownloadComplete(string file, string resourceId)
        {
            if (_saveThumbnails)
            {
                // Relies on the map built by DownloadKeynoteWithKeynoteInfo holding this resource
                // id. The indexer has no fallback for a missing key.
                var pageList = _resourcePageMap[resourceId];
                PdfCacheManager.SaveThumb(file, pageList, _episodeId, false);
            }

            if (_saveViewerImages)
            {
                SaveViewerImage(file, resourceId);
            }

            // The caller's handler runs after the thumbnail save but before the viewer images are
            // done, since those are only queued at this point.
            SingleKeynoteCompleteHandler?.Invoke(file, resourceId);
        }

        /// <summary>
        /// A failed download is reported to both the general and the viewer failure handlers.
        /// </summary>
        private void OnSingleKeynoteDownloadFailed(string file, string resourceId)
        {
            SingleKeynoteFailedHandler?.Invoke(file, resourceId);

            ViewerKeynoteFailedHandler?.Invoke(resourceId);
        }

        [Obsolete("This method only exists for legacy Tutorial room and should not be called anymore. Call ClearAllWorkItem() on relative thread pools when needed instead.")]
        public static void CancelAll()
        {
            KeynoteDownloadAgent.CancelAll();
        }

        #endregion

        #region private methods

        /// <summary>
        /// Builds a fresh map from all pages. White pages get a generated blank thumbnail saved
        /// right away, since they have no file to download.
        /// </summary>
        private void UpdateResourcePageMap(IKeynoteInfoProto keynoteInfo, int episodeId)
        {
            var map = new Dictionary<string, List<KeynotePageResource>>();
            foreach (var page in keynoteInfo.PagesCopy)
            {
                var type = (PageType)page.Type;
                switch (type)
                {
                    case PageType.WhitePage:
                        {
                            PdfCacheManager.SaveImage(ImageUtility.CreateWhitePage(173, 130),
                                                      FileHelper.GetPdfThumbnailCache(episodeId, page.Id), false);
                            break;
                        }
                    case PageType.Image:
                    case PageType.Pdf:
                        {
                            // continue moves on to the next page of the foreach, so Image or Pdf
                            // pages without a resource id never enter the map. Other page types
                            // pass through the switch untouched.
                            if (string.IsNullOrEmpty(page.ResourceId)) continue;
                            var viewModel = new KeynotePageResource(page, keynoteInfo.GetSectionByPageId(page.Id));
                            // A page that shares a resource id with an earlier page is appended to
                            // that id's list.
                            if (!map.ContainsKey(page.ResourceId))
                                map[page.ResourceId] = new List<KeynotePageResource> {viewModel};
                            else
                                map[page.ResourceId].Add(viewModel);

                            break;
                        }
                }
            }
            // The finished map replaces the old one in a single atomic swap, so a callback on
            // another thread sees either the whole old map or the whole new one.
            Interlocked.Exchange(ref _resourcePageMap, map);
        }

        private void SaveViewerImage(string file, string resourceId)
        {
            // Saving runs on the shared background group at BelowNormal priority, so the download
            // callback returns without waiting for it.
            SmartThreadPoolManager.BackgroundWorkItemGroup.QueueWorkItem(() =>
            {
                int count = PdfCacheManager.SaveViwerImages(resourceId, file);
                // A count of zero is treated as failure and reported to ViewerKeynoteFailedHandler
                // instead of as progress.
                if (count != 0)
                {
                    int total;
                    lock (_lock)
                    {
                        total = ++_resourceDownloaded;
                    }

                    // Passes the resource id, the number of images saved for it and the running
                    // total. For example, the third resource to finish, with 12 images, reports
                    // (id, 12, 3).
                    DownloadProgressUpdateHandler?.Invoke(resourceId, count, total);
                }
                else
                {
                    ViewerKeynoteFailedHandler?.Invoke(resourceId);
                }
            }, Amib.Threading.WorkItemPriority.BelowNormal);
        }

        #endregion

        #region ICleanable Members

        /// <summary>
        /// After Cleanup the download agent is null. PrioritizeCurrentKeynote becomes a no-op,
        /// while the two Download methods dereference the agent directly and must not be called.
        /// </summary>
        public void Cleanup()
        {
            _keynoteDownloadAgent.Cleanup();
            _keynoteDownloadAgent = null;
            SingleKeynoteCompleteHandler = null;
            SingleKeynoteFailedHandler = null;
            DownloadProgressUpdateHandler = null;
            ViewerKeynoteFailedHandler = null;
        }

        #endregion
    }
}
