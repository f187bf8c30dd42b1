/*
 * The usage-log (frog) page of a room: the given episode, or else the open room's, named after
 * its kind (xiao or zhong, small or large class, live or playback).
 */
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;
using Tutor.Logic.Ioc;
using Tutor.Student.Const;

namespace Tutor.Student.Agent
{
    public static class LiveFrogHelper
    {
        // Page names such as "xiaoSmallLive" or "zhongLargePlayback"; "live" with no room.
        public static StudentFrog.FrogBase CurrentFrogEnv(EpisodeDetailVo episode = null)
        {
            var service = SafeIocContainer.GetInstance<IEpisodeService>();
            episode = episode ?? service?.EpisodeDetail;
            if (episode == null)
            {
                return new StudentFrog.FrogBase("live");
            }
            var page = (episode.LiveCategory.IsZhong() ? "zhong" : "xiao")
                       + (episode.Category.IsLarge() ? "Large" : "Small")
                       + (service?.IsReplay == true ? "Playback" : "Live");
            return new StudentFrog.FrogBase(page);
        }
    }
}
