/*
 * Exposes one episode's details, whether it is a replay, and the current user's role taken from
 * the room key. The role properties are recomputed from EpisodeDetail on every read, so
 * EpisodeDetail must not be null.
 */
using Tutor.Foundation.Json;

namespace Tutor.Foundation.Service
{
    public class EpisodeDataService : IEpisodeService, IUserRoleService
    {
        public EpisodeDetailVo EpisodeDetail { get; }
        public bool IsReplay { get; }

        public bool IsLarge => EpisodeDetail.Category.IsLarge();
        public bool IsZhong => EpisodeDetail.LiveCategory.IsZhong();

        /// <summary>
        /// Unknown when the episode has no room key.
        /// </summary>
        public UserType UserRole => EpisodeDetail.RoomKey?.UserType ?? UserType.Unknown;

        public bool IsTeacher => UserRole == UserType.Teacher;
        public bool IsAdmin => UserRole == UserType.Admin;
        public bool IsMentor => UserRole == UserType.Mentor;
        public bool IsAssist => UserRole == UserType.Assistant;

        public EpisodeDataService(EpisodeDetailVo episodeDetail, bool isReplay)
        {
            EpisodeDetail = episodeDetail;
            IsReplay = isReplay;
        }
    }
}
