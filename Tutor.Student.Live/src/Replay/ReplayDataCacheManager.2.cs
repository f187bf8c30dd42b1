/*
 * Keeps downloaded chunk bytes as files in one cache folder, each beside a ".md5" file holding a
 * digest written at save time. A read returns the bytes only when both files can be read. When the
 * episode's Chf is 1, the stored digest must also equal the episode's reference value for that
 * chunk type and index. Any miss returns null, and the caller then downloads the chunk again. One
 * process-wide instance comes from GetInstance.
 */
using System;
using System.IO;
using Tutor.Foundation.Crypt;
using Tutor.Foundation.File.Simple;
using Tutor.Foundation.Json;
using Tutor.Foundation.Util;

namespace Tutor.Student.Replay
{
    public class ReplayDataCacheManager
    {
        private static ReplayDataCacheManager instance;

        /// <summary>
        /// Resolved once when the type initializes. GetCachedChunkDataPath recreates the folder if
        /// it disappears later.
        /// </summary>
        public static readonly string CacheFolder = FileHelper.GetReplayDataCacheFolder();

        public static ReplayDataCacheManager GetInstance()
        {
            if (instance == null)
            {
                // The second null check inside the lock means only one instance is built when
                // threads race here.
                lock (typeof(ReplayDataCacheManager))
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

        public byte[] TryGetCachedChunkData(EpisodeReplayInfoVo replayInfo, string resourceKey, ReplayDataChunkType chunkType, int chunkIndex)
        {
            string cachePath = GetCachedChunkDataPath(resourceKey);
            // A missing data file is a plain miss.
            if (!File.Exists(cachePath))
            {
                return null;
            }

            byte[] cachedData;
            string cachedMd5Value;
            try
            {
                cachedData = File.ReadAllBytes(cachePath);
                // A missing or unreadable .md5 file throws and is treated as a miss, just like
                // unreadable data.
                cachedMd5Value = File.ReadAllText(GetCachedChunkDataMd5Path(cachePath));
            }
            catch (Exception e)
            {
                Logger.CommonLogger.Warn(e);
                return null;
            }

            // When Chf is not 1, the stored digest is read but never compared.
            if (replayInfo.Chf == 1)
            {
                string referenceMd5Value;

                switch (chunkType)
                {
                    case ReplayDataChunkType.AudioRtp:
                        // chunkIndex indexes the reference array directly. This line sits outside
                        // the try above, so an index past the array's end throws to the caller.
                        referenceMd5Value = replayInfo.AudioRtpChunkChv[chunkIndex];
                        break;
                    case ReplayDataChunkType.AudioRtcp:
                        referenceMd5Value = replayInfo.AudioRtcpChunkChv[chunkIndex];
                        break;
                    case ReplayDataChunkType.VideoRtp:
                        referenceMd5Value = replayInfo.VideoRtpChunkChv[chunkIndex];
                        break;
                    case ReplayDataChunkType.VideoRtcp:
                        referenceMd5Value = replayInfo.VideoRtcpChunkChv[chunkIndex];
                        break;
                    case ReplayDataChunkType.UserData:
                        referenceMd5Value = replayInfo.UserDataChunkChv[chunkIndex];
                        break;
                    default:
                        referenceMd5Value = string.Empty;
                        break;
                }

                // The comparison ignores case, so hex digests in either case match. It checks the
                // digest saved at write time against the reference; the data file is not hashed
                // again here.
                if (!cachedMd5Value.Equals(referenceMd5Value, StringComparison.OrdinalIgnoreCase))
                {
                    return null;
                }
            }

            return cachedData;
        }

        public void TrySaveChunkDataToCache(string resourceKey, byte[] value)
        {
            string cachePath = GetCachedChunkDataPath(resourceKey);

            try
            {
                // The bytes are written before the digest. If the digest write fails, the data
                // file has no sidecar and later reads treat it as a miss.
                File.WriteAllBytes(cachePath, value);
                string md5Value = Md5Digest.ComputeBytes(value);
                File.WriteAllText(GetCachedChunkDataMd5Path(cachePath), md5Value);
            }
            catch (Exception e)
            {
                Logger.CommonLogger.Warn(e);
            }
        }

        public string GetCachedChunkDataPath(string resourceKey)
        {
            if (!Directory.Exists(CacheFolder))
            {
                FileHelper.CreateDirectory(CacheFolder);
            }

            // Slashes become underscores, giving one flat file per key: "12/3/456/desc/4" becomes
            // "12_3_456_desc_4".
            return Path.Combine(CacheFolder, resourceKey.Replace('/', '_'));
        }

        private string GetCachedChunkDataMd5Path(string originPath)
        {
            // The digest sits beside the data file, for example "12_3_456_desc_4.md5".
            return originPath + ".md5";
        }
    }
}
