/*
 * Runs keynote downloads for one episode through a KeynoteDownloadAgent and post-processes each
 * finished file. Callers either queue whole keynotes in the background tier or push the current
 * page and its neighbours into the live tiers. When a file arrives, the agent can save page
 * thumbnails, using a resource-to-pages map built before the download, and can render viewer
 * images on a thread pool; then it raises its handlers. Cleanup tears down the inner agent and
 * drops every handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Amib.Threading;
using Tutor.Foundation.Const;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Proto.Interface;
using Tutor.Foundation.File.Simple;
using Tutor.Foundation.ThreadManager;
using Tutor.Foundation.ThreadManager.Interface;
using Tutor.Foundation.Util;



namespace Tutor.Logic.Pdf
{
    public class KeynoteAgent : ICleanupable
    {
        /// <summary>
        /// Created in the constructor and set to null by Cleanup. After that, only
        /// PrioritizeCurrentKeynote tolerates the null through its null-conditional calls.
        /// </summary>
        KeynoteDownloadAgent _keynoteDownloadAgent;
        readonly int _episodeId;
        readonly bool _saveThumbnails;
        readonly bool _saveViewerImages;
        /// <summary>
        /// Number of resources whose viewer images were saved. It is incremented under _lock from
        /// pool threads and reported as the running total in DownloadProgressUpdateHandler.
        /// </summary>
        int _resourceDownloaded;
        /// <summary>
        /// Static, so every KeynoteAgent instance shares one lock for map reads and counter
        /// updates.
        /// </summary>
        static object _lock = new object();

        /// <summary>
        /// Maps a resource id to the pages rendered from it. UpdateResourcePageMap replaces the
        /// whole dictionary rather than editing it in place.
        /// </summary>
        Dictionary<string, List<KeynotePageResource>> _resourcePageMap = new Dictionary<string, List<KeynotePageResource>>();

        public Action<string, string> SingleKeynoteCompleteHandler { get; set; }
        public Action<string, string> SingleKeynoteFailedHandler { get; set; }
        public Action<string, int, int> DownloadProgressUpdateHandler { get; set; }
        /// <summary>
        /// Raised both when a download fails and when rendering viewer images produces zero images.
        /// </summary>
        public Action<string> ViewerKeynoteFailedHandler { get; set; }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="saveThumbnails">true: thumbnail files will be saved.</param>
        /// <param name="saveViewerImages">true: keynote pdf will be saved as images.</param>
        public KeynoteAgent(int episodeId, bool saveThumbnails, bool saveViewerImages = false)
        {
            // Wires the download callbacks, so every finished or failed file comes back through
            // OnSingleKeynoteDownloadComplete or OnSingleKeynoteDownloadFailed.
            _keynoteDownloadAgent = new KeynoteDownloadAgent(episodeId)
            {
                SingleKeynoteDownloadCompleteHandler = OnSingleKeynoteDownloadComplete,
                SingleKeynoteDownloadFailedHandler = OnSingleKeynoteDownloadFailed
            };

            _episodeId = episodeId;
            _saveThumbnails = saveThumbnails;
            _saveViewerImages = saveViewerImages;
        }

        public void DownloadKeynoteWithResouceIds(List<string> resourceIds)
        {
            // This path does not fill the thumbnail map. With _saveThumbnails on, every id passed
            // here must already be mapped by an earlier DownloadKeynoteWithKeynoteInfo call,
            // because completion looks it up by key.
            _keynoteDownloadAgent.TryDownloadKeynoteAfterFetchingMetaInfo(resourceIds, Tier.CLASS_BACKGROUND_LEVEL, false);
        }

        public void DownloadKeynoteWithKeynoteInfo(IKeynoteInfoProto keynoteInfo)
        {
            // Pages whose resource id is null, empty or whitespace are not requested.
            var resources = keynoteInfo.PagesCopy.Select(p => p.ResourceId).Where(x => !string.IsNullOrWhiteSpace(x));

            // The map is built before the download is queued, so completion callbacks can find the
            // pages for each resource.
            if (_saveThumbnails)
                UpdateResourcePageMap(keynoteInfo, _episodeId);

            _keynoteDownloadAgent.TryDownloadKeynoteAfterFetchingMetaInfo(resources, Tier.CLASS_BACKGROUND_LEVEL, false);
        }

        /// <summary>
        /// Queues the current page's resource in the live tier and its immediate neighbours in the
        /// live-buffer tier. Only pages that have a resource id count. Example: valid resources
        /// [r1, r2, r3] with the current page on r2 give live [r2] and buffer [r1, r3]; on r1 the
        /// buffer holds only r2.
        /// </summary>
        public void PrioritizeCurrentKeynote(IKeynoteInfoProto keynoteInfo, int currentPageId)
        {
            var validPages = keynoteInfo?.PagesCopy.FindAll(x => !string.IsNullOrWhiteSpace(x.ResourceId));
            var currentPage = validPages?.FirstOrDefault(x => x.Id == currentPageId);

            // A null keynoteInfo, or a page id not among pages with resources, leaves currentPage
            // null, and nothing is queued.
            if (currentPage == null)
                return;

            var currentPageResourceIndex = validPages.IndexOf(currentPage);

            var tierLiveResourceIds = new List<string>();
            var tierLiveBufferResourceIds = new List<string>();

            tierLiveResourceIds.Add(currentPage.ResourceId);

            if (currentPageResourceIndex - 1 >= 0)
            {
                var preResource = validPages[currentPageResourceIndex - 1];
                tierLiveBufferResourceIds.Add(preResource.ResourceId);
            }


            if (currentPageResourceIndex + 1 <= validPages.Count - 1)
            {
                var nextResource = validPages[currentPageResourceIndex + 1];
                tierLiveBufferResourceIds.Add(nextResource.ResourceId);
            }

            _keynoteDownloadAgent?.TryDownloadKeynoteAfterFetchingMetaInfo(tierLiveResourceIds, Tier.CLASS_LIVE_LEVEL, true);
            _keynoteDownloadAgent?.TryDownloadKeynoteAfterFetchingMetaInfo(tierLiveBufferResourceIds, Tier.CLASS_LIVE_BUFFER_LEVEL, true);
        }

        /// <summary>
        /// Runs for each finished file. Thumbnails are saved synchronously, then viewer-image work
        /// is queued on the pool, then the external completion handler fires. That handler can
        /// therefore run before the viewer images exist.
        /// </summary>
        void OnSingleKeynoteDownloadComplete(string file, string resourceId)
        {
            if (_saveThumbnails)
            {
                List<KeynotePageResource> pages;
                lock (_lock)
                {
                    // Throws KeyNotFoundException when resourceId has no entry in the current map.
                    pages = _resourcePageMap[resourceId];
                }

                PdfCacheManager.SaveThumb(file, pages, _episodeId, false);
            }

            if(_saveViewerImages)
            {
                SaveViewerImage(file, resourceId);
            }

            SingleKeynoteCompleteHandler?.Invoke(file, resourceId);
        }

        /// <summary>
        /// A download failure reaches both failure handlers; the viewer handler gets only the
        /// resource id.
        /// </summary>
        void OnSingleKeynoteDownloadFailed(string file, string resourceId)
        {
            SingleKeynoteFailedHandler?.Invoke(file, resourceId);
            ViewerKeynoteFailedHandler?.Invoke(resourceId);
        }

        /// <summary>
        /// Static and forwards to KeynoteDownloadAgent.CancelAll, so it needs no agent instance.
        /// </summary>
        public static void CancelAll()
        {
            KeynoteDownloadAgent.CancelAll();
        }

        /// <summary>
        /// Builds a fresh map for JPEG and PDF pages, grouping pages that share a resource id in
        /// page order and pairing each page with its section. KEY_NOTE pages get a blank white
        /// thumbnail saved straight to the cache instead. Other page types are skipped.
        /// </summary>
        void UpdateResourcePageMap(IKeynoteInfoProto keynoteInfo, int episodeId)
        {
            var map = new Dictionary<string, List<KeynotePageResource>>();

            foreach (var page in keynoteInfo.PagesCopy)
            {
                switch (page.Type)
                {
                    case PageType.JPEG:
                    case PageType.PDF:
                        {
                            if (!string.IsNullOrEmpty(page.ResourceId))
                            {
                                var keynotePageResource = new KeynotePageResource(page, keynoteInfo.GetSectionByPageId(page.Id));

                                if (!map.ContainsKey(page.ResourceId))
                                    map[page.ResourceId] = new List<KeynotePageResource> { keynotePageResource };
                                else
                                    map[page.ResourceId].Add(keynotePageResource);
                            }
                            break;
                        }
                    case PageType.KEY_NOTE:
                        {
                            PdfCacheManager.SaveImage(ImageUtility.CreateWhitePage(173d, 130d), FileHelper.GetPdfThumbnailCache(episodeId, page.Id), false);
                            break;
                        }
                }
            }

            // Publishes the finished map in one atomic swap, so the old map stays in use until the
            // new one is complete.
            System.Threading.Interlocked.Exchange(ref _resourcePageMap, map);
        }

        private void SaveViewerImage(string file, string resourceId)
        {
            // Runs on the background pool at below-normal priority. A nonzero image count counts
            // as success: the shared counter goes up and the progress handler gets the resource
            // id, this file's count and the running total. A zero count is reported as a viewer
            // failure.
            SmartThreadPoolManager.BackgroundWorkItemGroup.QueueWorkItem(() =>
            {
                var count = PdfCacheManager.SaveViwerImages(resourceId, file);

                if(count != 0)
                {
                    lock(_lock)
                    {
                        _resourceDownloaded ++;
                    }

                    DownloadProgressUpdateHandler?.Invoke(resourceId, count, _resourceDownloaded);
                    return;
                }

                ViewerKeynoteFailedHandler?.Invoke(resourceId);
            }, WorkItemPriority.BelowNormal);
        }

        /// <summary>
        /// Cleans up the inner agent before dropping it and clears all four handlers. Viewer-image
        /// work already queued then finds null handlers when it finishes and raises nothing.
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
    }
}
