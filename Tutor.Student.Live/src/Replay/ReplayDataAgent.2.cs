/*
 * Fetches replay data chunks for one episode, checking the disk cache first and the network
 * second, and prefetches chunks around a playback position on a background worker.
 * DownloadReplayChunkSync asks ReplayDataCacheManager for the chunk. On a miss it downloads with a
 * ReplayDataDownloader, saves the bytes, and reads them back through the cache. PreDownloadChunks
 * clears earlier work, adds work-item keys to _preDownloadWorkList and starts a worker. The worker
 * walks user-data history chunks backwards and the next chunks of each stream type forwards. Each
 * loop step re-checks its key under _lock, so clearing the list stops the worker's remaining
 * steps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Tutor.Foundation.Json;
using Tutor.Foundation.Util.Extension;
using Tutor.Logic.URL;

namespace Tutor.Student.Replay
{
    public class ReplayDataAgent
    {
        /// <summary>
        /// How many user-data chunks before the one holding currentNpt are fetched when history is
        /// requested.
        /// </summary>
        private const int HistoryChunkCount = 2;

        /// <summary>
        /// How many chunks of each type are fetched, starting at the chunk holding nextNpt.
        /// </summary>
        private const int PrefetchChunkCount = 2;

        private readonly EpisodeReplayInfoVo _replayInfo;

        private readonly ReplayMediaInfo _replayMediaInfo;

        /// <summary>
        /// Keys from GetWorkItemKey for prefetch loops still allowed to run. Clearing it is how the
        /// worker is told to stop, since each loop step looks for its key here.
        /// </summary>
        private readonly List<string> _preDownloadWorkList = new List<string>();

        private readonly object _lock = new object();

        private BackgroundWorker BackgroundWorker { get; set; }

        /// <summary>
        /// Last foreground downloader, kept so CancelDownloadAllChunk can cancel its request.
        /// </summary>
        private ReplayDataDownloader Downloader { get; set; }

        /// <summary>
        /// Last prefetch downloader; both cancel methods reach the request in flight through this.
        /// </summary>
        private ReplayDataDownloader PreDownloader { get; set; }

        /// <summary>
        /// Runs on the worker thread once per history chunk that downloads, newest chunk first.
        /// </summary>
        public Action<ReplayUserDataChunk> HistoryChunkCompleteHandler { get; set; }

        public ReplayDataAgent(EpisodeReplayInfoVo replayInfo)
        {
            _replayInfo = replayInfo;
            // The media info is decoded once here and then used for every npt-to-index lookup.
            _replayMediaInfo = new ReplayMediaInfo(replayInfo.MediaInfo);
        }

        /// <summary>
        /// Synchronized locks the instance, so foreground and prefetch downloads run one at a time.
        /// A foreground call waits until a prefetch download finishes or is cancelled.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public byte[] DownloadReplayChunkSync(int episodeId, ReplayDataChunkType chunkType, int chunkIndex, bool isPreDownload = false)
        {
            string resourceKey = GetResourceKey(episodeId, chunkType, chunkIndex);

            var cacheManager = ReplayDataCacheManager.GetInstance();

            // On a cache hit no downloader is created, so a Cancel call cannot affect this
            // request.
            byte[] chunkData = cacheManager.TryGetCachedChunkData(_replayInfo, resourceKey, chunkType, chunkIndex);
            if (chunkData != null)
            {
                return chunkData;
            }

            var downloader = new ReplayDataDownloader(_replayInfo, resourceKey, episodeId, chunkType, chunkIndex);
            if (isPreDownload)
            {
                PreDownloader = downloader;
            }
            else
            {
                Downloader = downloader;
            }

            // Returns null when the download fails or is cancelled; nothing is saved in that case.
            chunkData = downloader.DownloadSync();
            if (chunkData != null)
            {
                cacheManager.TrySaveChunkDataToCache(resourceKey, chunkData);
            }

            // The data is read back rather than returned as chunkData so the cache's digest check
            // applies. If the save failed, this returns null even though the download worked.
            return cacheManager.TryGetCachedChunkData(_replayInfo, resourceKey, chunkType, chunkIndex);
        }

        public void PreDownloadChunks(int episodeId, long currentNpt, long nextNpt, bool needDownloadHistoryChunk)
        {
            // 强行取消未完成任务，这可能导致任何一次下载出现失败，从而回播停转（不会切断正在进行直播连接）
            CancelPreDownloadChunk();

            // A new worker is made on each call. An older worker stops only because its keys were
            // cleared above.
            BackgroundWorker = new BackgroundWorker();
            BackgroundWorker.DoWork += (_, eventArgs) =>
            {
                if (needDownloadHistoryChunk)
                {
                    StartDownloadHistoryChunk(episodeId, currentNpt, eventArgs);
                }

                // The types run in order on one thread. Each call checks its own key before every
                // chunk.
                StartDownloadChunk(episodeId, nextNpt, ReplayDataChunkType.AudioRtcp, eventArgs);
                StartDownloadChunk(episodeId, nextNpt, ReplayDataChunkType.AudioRtp, eventArgs);
                StartDownloadChunk(episodeId, nextNpt, ReplayDataChunkType.VideoRtcp, eventArgs);
                StartDownloadChunk(episodeId, nextNpt, ReplayDataChunkType.VideoRtp, eventArgs);
                StartDownloadChunk(episodeId, nextNpt, ReplayDataChunkType.UserData, eventArgs);
            };

            // The keys are added before RunWorkerAsync so the worker's first check finds them.
            lock (_lock)
            {
                if (needDownloadHistoryChunk)
                {
                    _preDownloadWorkList.Add(GetWorkItemKey(episodeId, currentNpt, true));
                }
                _preDownloadWorkList.Add(GetWorkItemKey(episodeId, nextNpt, false));
            }

            BackgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Returns -1 when npt is negative, past Duration, or before the first user-data chunk
        /// start.
        /// </summary>
        public int GetUserDataChunkIndexAtNpt(long npt)
        {
            return _replayMediaInfo.GetChunkIndexAtNpt(ReplayDataChunkType.UserData, npt);
        }

        /// <summary>
        /// Unlike CancelPreDownloadChunk, this also cancels the foreground download.
        /// </summary>
        public void CancelDownloadAllChunk()
        {
            PreDownloader?.Cancel();
            Downloader?.Cancel();

            lock (_lock)
            {
                _preDownloadWorkList.Clear();
            }
        }

        private void StartDownloadHistoryChunk(int episodeId, long npt, DoWorkEventArgs eventArgs)
        {
            var currentChunkIndex = _replayMediaInfo.GetChunkIndexAtNpt(ReplayDataChunkType.UserData, npt);
            // The walk starts one chunk back. If npt falls in chunk 5, it fetches 4 and then 3. If
            // the current index is 0 or -1, the i < 0 check ends the loop at once.
            var i = currentChunkIndex - 1;
            for (var count = 0; count < HistoryChunkCount; count++)
            {
                lock (_lock)
                {
                    // The key is built from the npt this worker was given. If a later call re-adds
                    // the same episode and npt, this older loop keeps running.
                    if (!_preDownloadWorkList.Contains(GetWorkItemKey(episodeId, npt, true)) || i < 0)
                    {
                        // Cancel marks the worker's result only; DoWork still goes on to the
                        // forward loops, which check their own key.
                        eventArgs.Cancel = true;
                        break;
                    }
                }

                // A null result skips the handler, but the loop still moves on to the older index.
                var data = DownloadReplayChunkSync(episodeId, ReplayDataChunkType.UserData, i, true);
                if (data != null)
                {
                    var chunk = new ReplayUserDataChunk(data);
                    HistoryChunkCompleteHandler?.Invoke(chunk);
                }

                i--;
            }
        }

        private void StartDownloadChunk(int episodeId, long npt, ReplayDataChunkType type, DoWorkEventArgs eventArgs)
        {
            int currentIndex = _replayMediaInfo.GetChunkIndexAtNpt(type, npt);
            int chunkCount = _replayMediaInfo.GetChunksCount(type);
            // Here -1 means nextNpt lies outside the media, so this type is skipped.
            if (currentIndex < 0)
            {
                return;
            }

            for (var count = 0; count < PrefetchChunkCount; count++)
            {
                lock (_lock)
                {
                    // The loop also stops at the end of the chunk list. With 10 chunks and start
                    // index 9, it fetches 9, then 10 >= 10 stops it.
                    if (!_preDownloadWorkList.Contains(GetWorkItemKey(episodeId, npt, false)) || currentIndex >= chunkCount)
                    {
                        eventArgs.Cancel = true;
                        break;
                    }
                }

                // The result is discarded; the call only fills the cache.
                DownloadReplayChunkSync(episodeId, type, currentIndex, true);
                currentIndex++;
            }
        }

        private string GetResourceKey(int episodeId, ReplayDataChunkType chunkType, int chunkIndex)
        {
            int dataVersion = _replayInfo.DataVersion;
            long timeStamp = _replayInfo.LivecastTimestamp;
            string chunkTypeDesc = chunkType.GetEnumDescription();

            // Builds a key such as "12/3/456/desc/4". It names the storage object and, with
            // slashes replaced, the cache file. Invariant formatting keeps the digits independent
            // of culture.
            return FormattableString.Invariant($"{episodeId}/{dataVersion}/{timeStamp}/{chunkTypeDesc}/{chunkIndex}");
        }

        private string GetWorkItemKey(int episodeId, long npt, bool isHistoryChunk)
        {
            // The bool renders as True or False, so history and forward keys for the same npt
            // differ.
            return FormattableString.Invariant($"{episodeId}/{npt}/{isHistoryChunk}");
        }

        private void CancelPreDownloadChunk()
        {
            // Only the prefetch download is cancelled; a foreground download keeps going.
            PreDownloader?.Cancel();
            lock (_lock)
            {
                _preDownloadWorkList.Clear();
            }
        }
    }
}
