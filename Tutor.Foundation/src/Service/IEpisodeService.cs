/*
 * Gives the episode detail object and three separate read-only flags: replay, large class and
 * IsZhong.
 */
using Tutor.Foundation.Json;

namespace Tutor.Foundation.Service
{
    public interface IEpisodeService
    {
        EpisodeDetailVo EpisodeDetail { get; }

        /// <summary>
        /// 判断节目单是否为回放
        /// </summary>
        bool IsReplay { get; }

        /// <summary>
        /// 判断节目单是否为大班课
        /// </summary>
        bool IsLarge { get; }

        /// <summary>
        /// 判断节目单是否为中班课
        /// </summary>
        bool IsZhong { get; }
    }
}
