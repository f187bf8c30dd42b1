/*
 * Runs file downloads on a shared TierThreadPool and lets them be paused as a group. Queued items
 * are tracked in a set until they complete. SuppressDownload pauses every tracked item and keeps
 * new ones out of the pool. ReleaseDownload restores and requeues them all.
 */
using System.Collections.Generic;
using Tutor.Foundation.ThreadManager;
using Tutor.Foundation.Util;

namespace Tutor.Logic.Download
{
    public static class FileDownloadAgent
    {
        #region Suppress
        private static object _threadPoolLock = new object();

        private static TierThreadPool<Foundation.ThreadManager.Interface.Tier> ThreadPool { get; set; } =
            new TierThreadPool<Foundation.ThreadManager.Interface.Tier>();

        private static object _backgroundListLock = new object();

        private static ConcurrentHashSet<FileDownloadWorkItem> BackgroundTaskList { get; set; } =
            new ConcurrentHashSet<FileDownloadWorkItem>();

        private static bool IsSuppressed { get; set; } = false;
        public static void QueueWorkItem(FileDownloadWorkItem fileDownloadWorkItem)
        {
            lock (_backgroundListLock)
            {
                BackgroundTaskList.Add(fileDownloadWorkItem);
                // Removal is registered as a completion action, so finished items drop out of the
                // tracked set.
                fileDownloadWorkItem.CompleteWith(_ =>
                {
                    lock (_backgroundListLock)
                    {
                        BackgroundTaskList.Remove(fileDownloadWorkItem);
                    }
                });
            }

            lock (_threadPoolLock)
            {
                // While downloads are suppressed, the item stays only in the set, and
                // ReleaseDownload queues it later.
                if (!IsSuppressed)
                {
                    ThreadPool.QueueWorkItem(fileDownloadWorkItem);
                }
            }
        }

        /// <summary>
        /// Bypasses suppression and tracking: the item is never added to the set, so
        /// SuppressDownload cannot pause it, and it is queued with UpdateTier.
        /// </summary>
        public static void RunWorkItemInstant(FileDownloadWorkItem fileDownloadWorkItem)
        {
            fileDownloadWorkItem.CompleteWith(_ =>
            {
                lock (_backgroundListLock)
                {
                    BackgroundTaskList.Remove(fileDownloadWorkItem);
                }
            });


            lock (_threadPoolLock)
            {
                ThreadPool.QueueWorkItem(fileDownloadWorkItem, Foundation.ThreadManager.Interface.UpdateOption.UpdateTier);
            }
        }

        public static void SuppressDownload()
        {
            // The flag is set before pausing, so items queued from now on are kept out of the
            // pool.
            IsSuppressed = true;

            lock (_backgroundListLock)
            {
                foreach (var downloadItem in BackgroundTaskList)
                {
                    downloadItem.Pause();
                }
            }
        }

        public static void ReleaseDownload()
        {
            lock (_threadPoolLock)
            {
                lock (_backgroundListLock)
                {
                    foreach (var downloadItem in BackgroundTaskList)
                    {
                        downloadItem.Restore();
                        // Every tracked item is requeued, including ones added while suppressed that
                        // never reached the pool.
                        ThreadPool.QueueWorkItem(downloadItem);
                    }
                }
                IsSuppressed = false;
            }
        }
        #endregion
    }
}
