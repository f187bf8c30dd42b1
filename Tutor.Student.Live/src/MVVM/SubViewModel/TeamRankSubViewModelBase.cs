/*
 * Shared base for team leaderboard view models: it resolves the episode, team and role services
 * from SimpleIoc, sizes the row limit by role, and holds the rank rows, visibility and title.
 * Subclasses call OnTeamInfo to collect the mentor's team ids.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Foundation.Service;
using Tutor.Logic.ViewModel;
using Tutor.Student.Model;
using GalaSoft.MvvmLight.Ioc;
// ReSharper disable VirtualMemberCallInConstructor

namespace Tutor.Student.MVVM.SubViewModel
{
    public class TeamRankSubViewModelBase<T> : TutorViewModelBase<T>
        where T : IRoomPageModel
    {
        protected readonly IEpisodeService EpisodeService;
        protected readonly ITeamService TeamService;
        protected readonly IUserRoleService UserRoleService;

        public TeamRankSubViewModelBase(IDataModelProvider<T> provider) : base(provider)
        {
            EpisodeService = SimpleIoc.Default.GetInstance<IEpisodeService>();
            TeamService = SimpleIoc.Default.GetInstance<ITeamService>();
            UserRoleService = SimpleIoc.Default.GetInstance<IUserRoleService>();
            // Mentors get 14 rows and students 11; the services must be resolved first because
            // IsMentor reads UserRoleService.
            MaxRowNumber = IsMentor ? 14 : 11;
            RankItems = new ObservableCollection<TeamRankBase>();
        }

        /// <summary>
        /// Null until OnTeamInfo runs.
        /// </summary>
        protected HashSet<int> MentorTeamIds { get; set; }

        /// <summary>
        /// Set by subclasses from the server state, separately from ShowRank, which tracks whether
        /// rows are displayed.
        /// </summary>
        protected bool NeedShowRank { get; set; }

        public bool IsMentor => UserRoleService.IsMentor;

        public bool IsReplay => EpisodeService.IsReplay;

        /// <summary>
        /// 是否运营，普通用户不会使用此接口
        /// </summary>
        public bool IsAdmin => UserRoleService.IsAdmin;

        private bool _showRank;

        public bool ShowRank
        {
            get => _showRank;
            set => Set(() => ShowRank, ref _showRank, value);
        }

        private string _rankTitle;

        public string RankTitle
        {
            get => _rankTitle;
            set => Set(() => RankTitle, ref _rankTitle, value);
        }

        private int _maxRowNumber;

        public int MaxRowNumber
        {
            get => _maxRowNumber;
            set => Set(() => MaxRowNumber, ref _maxRowNumber, value);
        }

        public ObservableCollection<TeamRankBase> RankItems { get; set; }

        /// <summary>
        /// The set is always replaced with a new empty one first, so students and null lists end
        /// with an empty set, each call drops earlier ids, and duplicate team ids collapse.
        /// </summary>
        protected void OnTeamInfo(List<TeamInfoProto> proto)
        {
            MentorTeamIds = new HashSet<int>();

            // 排除学生
            if (!IsMentor)
            {
                return;
            }

            if (proto == null)
            {
                return;
            }

            foreach (var teamInfo in proto)
            {
                MentorTeamIds.Add(teamInfo.TeamId);
            }
        }
    }
}
