/*
 * Coordinates fetching replay chunk bytes for one episode. Each request looks in the shared local
 * cache first, downloads only on a miss, and then rereads the cache so the result passes the same
 * checks as a hit. A BackgroundWorker prefetches a window of upcoming chunks for all five types
 * and, when asked, earlier chat chunks, handing each parsed earlier chat chunk to
 * HistoryChunkCompleteHandler. Prefetch work is tracked as string keys in a list guarded by _lock,
 * and clearing that list is how running prefetch loops are told to stop. DownloadReplayChunkSync
 * is synchronized on the instance, so foreground and prefetch downloads run one at a time.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Net.Http;
using System.Runtime.CompilerServices;
using Tutor.Foundation.Crypt;
using Tutor.Foundation.File.Simple;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.Json;
using Tutor.Foundation.Util;
using Tutor.Foundation.Util.Extension;
using Tutor.Logic.RealTimeLog;
using Tutor.Logic.URL;
using System.Linq;

namespace Tutor.Student.Replay
{
    public class ReplayDataAgent
    {
        /// <summary>
        /// 重播过程中预加载的历史聊天区间
        /// </summary>
        private const int HistoryChunkCount = 2;

        /// <summary>
        /// 预加载的后续会用到的chunk区间大小
        /// </summary>
        private const int PrefetchChunkCount = 2;

        private readonly EpisodeReplayInfoVo _replayInfo;

        private readonly ReplayMediaInfo _replayMediaInfo;

        /// <summary>
        /// 优先级较低的预加载chunk的任务列表
        /// 列表中的item：<episodeId-timestamp-isHistoryChunk>
        /// </summary>
        private readonly List<string> _preDownloadWorkList = new List<string>();

        /// <summary>
        /// Guards _preDownloadWorkList, which the calling thread writes and the worker loops read
        /// between downloads.
        /// </summary>
        private readonly object _lock =new object();

        /// <summary>
        /// 预加载chunk的后台线程
        /// </summary>
        private BackgroundWorker BackgroundWorker { get; set; }

        /// <summary>
        /// 各种素材的Chunk的正式下载器
        /// </summary>
        private ReplayDataDownloader Downloader { get; set; }

        /// <summary>
        /// 各种素材的预下载器
        /// </summary>
        private ReplayDataDownloader PreDownloader { get; set; }

        /// <summary>
        /// Called on the worker thread, not on the caller's thread, once for each earlier chat
        /// chunk that downloaded and parsed; it is null-checked before each call.
        /// </summary>
        public Action<ReplayUserDataChunk> HistoryChunkCompleteHandler { get; set; }

        public ReplayDataAgent(EpisodeReplayInfoVo replayInfo)
        {
            _replayInfo = replayInfo;
            _replayMediaInfo = new ReplayMediaInfo(replayInfo.MediaInfo);
        }

        /// <summary>
        /// 下载指定的chunk,会受到正在后台预加载的chunk影响
        /// </summary>
        /// <param name="episodeId"></param>
        /// <param name="chunkType"></param>
        /// <param name="chunkIndex"></param>
        /// <param name="isPreDownload"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public byte[] DownloadReplayChunkSync(int episodeId, ReplayDataChunkType chunkType, int chunkIndex, bool isPreDownload = false)
        {
            // 首先尝试从本地缓存获取，如果本地缓存没有命中的话，再从OSS/备服务器下载
            var resourceKey = GetResourceKey(episodeId, chunkType, chunkIndex);
            // The cache is a process-wide singleton, so chunks saved by any agent are visible
            // here.
            var cacheManager = ReplayDataCacheManager.GetInstance();
            var chunkData = cacheManager.TryGetCachedChunkData(_replayInfo, resourceKey, chunkType, chunkIndex);
            if (chunkData != null)
            {
                return chunkData;
            }

            // Each download gets a fresh downloader. Keeping the latest one in Downloader or
            // PreDownloader is what lets the cancel methods reach the download in flight.
            var downloader = new ReplayDataDownloader(_replayInfo, resourceKey, episodeId, chunkType, chunkIndex);
            if (isPreDownload)
            {
                PreDownloader = downloader;
            }
            else
            {
                Downloader = downloader;
            }
            
            var value = downloader.DownloadSync();
            if (value != null)
            {
                cacheManager.TrySaveChunkDataToCache(resourceKey, value);
            }

            // The result is read back from disk instead of returning value, so the caller only
            // gets bytes that were stored and, when Chf is 1, that match the expected checksum. If
            // saving failed, this returns null.
            return cacheManager.TryGetCachedChunkData(_replayInfo, resourceKey, chunkType, chunkIndex);
        }

        /// <summary>
        /// 预加载指定片段内的素材chunk
        /// </summary>
        /// <param name="episodeId"></param>
        /// <param name="currentNpt"></param>
        /// <param name="nextNpt"></param>
        /// <param name="needDownloadHistoryChunk"></param>
        public void PreDownloadChunks(int episodeId, long currentNpt, long nextNpt, bool needDownloadHistoryChunk)
        {
            // Stops any earlier prefetch first: the running prefetch downloader is cancelled, and
            // the cleared list makes the old worker's loops exit at their next check.
            CancelPreDownloadChunk();

            BackgroundWorker = new BackgroundWorker();

            // The worker fetches earlier chat chunks first, then the chunks from nextNpt on for
            // each type, one type after another; every step blocks on DownloadReplayChunkSync.
            BackgroundWorker.DoWork += (_, e) =>
            {
                if (needDownloadHistoryChunk)
                {
                    // 下载之前的历史聊天信息,保证拖动进度条时，无论拉到什么位置，完整的聊天信息都是可知的.
                    StartDownloadHistoryChunk(episodeId, currentNpt, e);
                }
                StartDownloadChunk(episodeId, nextNpt, ReplayDataChunkType.AudioRtcp, e);
                StartDownloadChunk(episodeId, nextNpt, ReplayDataChunkType.AudioRtp, e);
                StartDownloadChunk(episodeId, nextNpt, ReplayDataChunkType.VideoRtcp, e);
                StartDownloadChunk(episodeId, nextNpt, ReplayDataChunkType.VideoRtp, e);
                StartDownloadChunk(episodeId, nextNpt, ReplayDataChunkType.UserData, e);
            };

            // Keys are added before RunWorkerAsync so the worker's first check already finds them;
            // a key looks like "12/3000/False" for episode 12 at NPT 3000.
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
        /// 根据 npt 获取聊天素材相对应的 chunk 的 index
        /// </summary>
        /// <param name="npt"></param>
        /// <returns></returns>
        public int GetUserDataChunkIndexAtNpt(long npt)
        {
            return _replayMediaInfo.GetChunkIndexAtNpt(ReplayDataChunkType.UserData, npt);
        }

        /// <summary>
        /// 取消下载
        /// </summary>
        public void CancelDownloadAllChunk()
        {
            // Cancels both the foreground and the prefetch downloader, then clears the list so the
            // worker loops stop as well.
            PreDownloader?.Cancel();
            Downloader?.Cancel();

            lock (_lock)
            {
                _preDownloadWorkList.Clear();
            }
        }

        /// <summary>
        /// 预加载历史聊天
        /// </summary>
        /// <param name="episodeId"></param>
        /// <param name="npt"></param>
        /// <param name="eventArgs"></param>
        private void StartDownloadHistoryChunk(int episodeId, long npt, DoWorkEventArgs eventArgs)
        {
            // Starts one chunk before the chunk holding npt and walks back. For npt in chunk 5 it
            // fetches 4 and then 3; for npt in chunk 1 it fetches 0 and stops when the index
            // reaches -1.
            var chunkIndex = _replayMediaInfo.GetChunkIndexAtNpt(ReplayDataChunkType.UserData, npt) - 1;
            for (var i = 0; i < HistoryChunkCount; ++i)
            {
                lock (_lock)
                {
                    // The key is checked again before every chunk, so a newer PreDownloadChunks or
                    // a cancel, both of which clear the list, ends this loop between downloads.
                    if (!_preDownloadWorkList.Contains(GetWorkItemKey(episodeId, npt, true)) || chunkIndex < 0)
                    {
                        eventArgs.Cancel = true;
                        break;
                    }
                }

                var chunkData = DownloadReplayChunkSync(episodeId, ReplayDataChunkType.UserData, chunkIndex, true);
                if (chunkData != null)
                {
                    // Null data, from a failed download or a checksum mismatch, is skipped without
                    // stopping the walk.
                    var chunk = new ReplayUserDataChunk(chunkData);
                    HistoryChunkCompleteHandler?.Invoke(chunk);
                }

                chunkIndex--;
            }
        }

        /// <summary>
        /// 预加载
        /// </summary>
        /// <param name="episodeId"></param>
        /// <param name="npt"></param>
        /// <param name="type"></param>
        /// <param name="eventArgs"></param>
        private void StartDownloadChunk(int episodeId, long npt, ReplayDataChunkType type, DoWorkEventArgs eventArgs)
        {
            var chunkIndex = _replayMediaInfo.GetChunkIndexAtNpt(type, npt);
            var totalChunkCount = _replayMediaInfo.GetChunksCount(type);
            if (chunkIndex < 0)
            {
                // 此类素材此时还未开始，不需要预取
                return;
            }

            // Fetches the chunk at npt and the one after it, stopping at the last chunk: with 10
            // chunks and npt in chunk 9, only chunk 9 is fetched.
            for (var i = 0; i < PrefetchChunkCount; ++i)
            {
                lock (_lock)
                {
                    if (!_preDownloadWorkList.Contains(GetWorkItemKey(episodeId, npt, false)) || chunkIndex >= totalChunkCount)
                    {
                        eventArgs.Cancel = true;
                        break;
                    }
                }

                // The bytes are not used here; the call only fills the cache for later foreground
                // reads.
                DownloadReplayChunkSync(episodeId, type, chunkIndex, true);
                chunkIndex++;
            }
        }

        /// <summary>
        /// 获取素材的资源名
        /// </summary>
        /// <param name="episodeId"></param>
        /// <param name="chunkType"></param>
        /// <param name="chunkIndex"></param>
        /// <returns></returns>
        private string GetResourceKey(int episodeId, ReplayDataChunkType chunkType, int chunkIndex)
        {
            // The same key names the OSS object and, with its slashes replaced, the cache file, so
            // entries are kept apart by episode, data version, timestamp, type and index.
            var dataVersion = _replayInfo.DataVersion;
            var timestamp = _replayInfo.LivecastTimestamp; // unix-timestamp
            var dataType = chunkType.GetEnumDescription();

            return FormattableString.Invariant($"{episodeId}/{dataVersion}/{timestamp}/{dataType}/{chunkIndex}");
        }

        /// <summary>
        /// 用于标识预加载的work item
        /// </summary>
        /// <param name="episodeId"></param>
        /// <param name="npt"></param>
        /// <param name="isHistoryChunk"></param>
        /// <returns></returns>
        private string GetWorkItemKey(int episodeId, long npt, bool isHistoryChunk)
        {
            // Includes npt, so a key only matches the prefetch started for that exact position.
            return FormattableString.Invariant($"{episodeId}/{npt}/{isHistoryChunk}");
        }

        /// <summary>
        /// 取消预下载
        /// </summary>
        private void CancelPreDownloadChunk()
        {
            // Only the prefetch downloader is cancelled; a foreground download in flight keeps
            // running.
            PreDownloader?.Cancel();

            lock (_lock)
            {
                _preDownloadWorkList.Clear();
            }
        }
    }
}
