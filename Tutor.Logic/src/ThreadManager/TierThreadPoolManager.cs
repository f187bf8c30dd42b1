/*
 * Holds one process-wide tiered worker pool for episode resources, ordered by
 * EpisodeResourcePriority. The static constructor builds it once, on first use of the class, and
 * wires in the real-time logger.
 */
using Tutor.Foundation.ThreadManager;
using Tutor.Foundation.ThreadManager.Interface;
using Tutor.Logic.RealTimeLog;

namespace Tutor.Logic.ThreadManager
{
    public static class TierThreadPoolManager
    {
        /// <summary>
        /// 對應episode
        /// </summary>
        public static ITierThreadPool<EpisodeResourcePriority> EpisodeResourceTierThreadPool { get; }

        /// <summary>
        /// 靜態建構子，在類別初始化時設定執行緒池
        /// </summary>
        static TierThreadPoolManager()
        {
            var episodeResourceTierThreadPool = new TierThreadPool<EpisodeResourcePriority>()
            {
                RealTimeLogger = RealTimeLogger.Instance,
            };
            EpisodeResourceTierThreadPool = episodeResourceTierThreadPool;
        }
    }
}
