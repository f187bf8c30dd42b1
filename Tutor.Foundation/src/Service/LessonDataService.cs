/*
 * Works like EpisodeDataService but also carries the team, the team list and the lesson details,
 * any of which may be null.
 */
using System.Collections.Generic;
using Tutor.Foundation.Json;

namespace Tutor.Foundation.Service
{
    public class LessonDataService : IEpisodeService, ITeamService, ILessonService, IUserRoleService
    {
        public EpisodeDetailVo EpisodeDetail { get; }
        public bool IsReplay { get; }

        public bool IsLarge => EpisodeDetail.Category.IsLarge();
        public bool IsZhong => EpisodeDetail.LiveCategory.IsZhong();

        public TeamVo Team { get; }
        public List<TeamVo> Teams { get; }

        public LessonDetailVo LessonDetail { get; }
        
        /// <summary>
        /// Falls back to Unknown when the episode has no room key.
        /// </summary>
        public UserType UserRole => EpisodeDetail.RoomKey?.UserType ?? UserType.Unknown ;
        
        public bool IsTeacher => UserRole == UserType.Teacher;
        public bool IsAdmin => UserRole == UserType.Admin;
        /// <summary>
        /// Unlike EpisodeDataService, a mentor does not count as one while watching a replay.
        /// </summary>
        public bool IsMentor => UserRole == UserType.Mentor && !IsReplay;
        public bool IsAssist => UserRole == UserType.Assistant;

        public LessonDataService(
            EpisodeDetailVo episodeDetail, 
            bool isReplay, 
            TeamVo team = null, 
            List<TeamVo> teams = null,
            LessonDetailVo lessonDetail = null
        )
        {
            EpisodeDetail = episodeDetail;
            IsReplay = isReplay;
            Team = team;
            Teams = teams;
            LessonDetail = lessonDetail;
        }
    }
}
