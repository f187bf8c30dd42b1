/*
 * Keeps replay chunk bytes in a local cache folder, as one file per resource key plus a sibling
 * .md5 file holding the MD5 of those bytes at save time. A single process-wide instance is created
 * lazily. Saving writes the data and then its MD5. Reading returns the data only when both files
 * can be read and, for replays with Chf set to 1, when the stored MD5 equals the checksum that the
 * replay info lists for that chunk. Any I/O failure is logged and reported as a miss rather than
 * thrown.
 */
using System;
using System.IO;
using System.Linq;
using Tutor.Foundation.Crypt;
using Tutor.Foundation.File.Simple;
using Tutor.Foundation.Json;
using Tutor.Foundation.Util;

namespace Tutor.Student.Replay
{
    public class ReplayDataCacheManager
    {
        /// <summary>
        /// 本地缓存目录
        /// </summary>
        public static readonly string CacheFolder = FileHelper.GetReplayDataCacheFolder();

        private static ReplayDataCacheManager instance;

        private static readonly object SingletonLock = new object();

        /// <summary>
        /// 获取实例
        /// </summary>
        /// <returns></returns>
        public static ReplayDataCacheManager GetInstance()
        {
            // The outer test skips the lock once the instance exists, and the inner test stops two
            // threads that both saw null from each creating an instance.
            if (instance == null)
            {
                lock (SingletonLock)
                {
                    if (instance == null)
                    {
                        instance = new ReplayDataCacheManager();
                    }
                }
            }
            return instance;
        }

        private ReplayDataCacheManager()
        {
            FileHelper.CreateDirectory(CacheFolder);
        }

        /// <summary>
        /// 尝试从本地缓存获取指定chunk数据
        /// </summary>
        /// <param name="replayInfo"></param>
        /// <param name="resourceKey"></param>
        /// <param name="chunkType"></param>
        /// <param name="chunkIndex"></param>
        /// <returns></returns>
        public byte[] TryGetCachedChunkData(EpisodeReplayInfoVo replayInfo, string resourceKey, ReplayDataChunkType chunkType, int chunkIndex)
        {
            var chunkDataPath = GetCachedChunkDataPath(resourceKey);
            if (!File.Exists(chunkDataPath))
            {
                return null;
            }

            byte[] chunkData;
            string cachedChunkMd5;
            try
            {
                chunkData = File.ReadAllBytes(chunkDataPath);
                // A missing or unreadable .md5 file, for example after a save that wrote the data
                // but failed on the MD5, lands in the catch and counts as a miss.
                cachedChunkMd5 = File.ReadAllText(GetCachedChunkDataMd5Path(chunkDataPath));
            }
            catch (Exception e)
            {
                Logger.CommonLogger.Warn(e);
                return null;
            }

            // 如果扩展标志位设置了分片校验标志，则需要计算MD5，检查是否未过期
            if (replayInfo.Chf == 1)
            {
                string expectMd5;
                switch (chunkType)
                {
                    case ReplayDataChunkType.AudioRtp:
                        expectMd5 = replayInfo.AudioRtpChunkChv.ElementAt(chunkIndex);
                        break;
                    case ReplayDataChunkType.AudioRtcp:
                        expectMd5 = replayInfo.AudioRtcpChunkChv.ElementAt(chunkIndex);
                        break;
                    case ReplayDataChunkType.VideoRtp:
                        expectMd5 = replayInfo.VideoRtpChunkChv.ElementAt(chunkIndex);
                        break;
                    case ReplayDataChunkType.VideoRtcp:
                        expectMd5 = replayInfo.VideoRtcpChunkChv.ElementAt(chunkIndex);
                        break;
                    case ReplayDataChunkType.UserData:
                        expectMd5 = replayInfo.UserDataChunkChv.ElementAt(chunkIndex);
                        break;
                    default:
                        expectMd5 = string.Empty;
                        break;
                }
                // Case is ignored, so a lowercase stored hash matches an uppercase expected one.
                if (!cachedChunkMd5.Equals(expectMd5, StringComparison.OrdinalIgnoreCase))
                {
                    return null;
                }
            }

            return chunkData;
        }

        /// <summary>
        /// 保存一个chunk的值到本地缓存
        /// </summary>
        /// <param name="resourceKey"></param>
        /// <param name="value"></param>
        public void TrySaveChunkDataToCache(string resourceKey, byte[] value)
        {
            var chunkDataPath = GetCachedChunkDataPath(resourceKey);
            try
            {
                // Failures are logged and swallowed, and DownloadReplayChunkSync then sees a miss
                // when it rereads the cache.
                File.WriteAllBytes(chunkDataPath, value);
                var md5 = Md5.ComputeStream(new MemoryStream(value));
                File.WriteAllText(GetCachedChunkDataMd5Path(chunkDataPath), md5);
            }
            catch (Exception e)
            {
                Logger.CommonLogger.Warn(e);
            }
        }

        /// <summary>
        /// 根据chunk资源名获取本地缓存路径
        /// </summary>
        /// <param name="resourceKey"></param>
        /// <returns></returns>
        public string GetCachedChunkDataPath(string resourceKey)
        {
            // Recreates the folder if it was removed after the instance was built.
            if(!Directory.Exists(CacheFolder))
            {
                FileHelper.CreateDirectory(CacheFolder);
            }

            // Slashes become underscores so the whole key becomes one flat file name: a key a/b/c
            // maps to a_b_c inside CacheFolder.
            var cachedFilePath = Path.Combine(CacheFolder, resourceKey.Replace('/', '_'));
            return cachedFilePath;
        }

        private string GetCachedChunkDataMd5Path(string originPath)
        {
            return originPath + ".md5";
        }
    }
}
