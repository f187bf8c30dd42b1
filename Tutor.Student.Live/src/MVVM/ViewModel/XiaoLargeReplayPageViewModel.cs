/*
 * Replay view model for the large-class page; it only forwards its services to
 * LargeReplayPageViewModelBase and adds no members of its own.
 */
using GalaSoft.MvvmLight.Ioc;
using Tutor.Foundation.Service;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.Replay;

namespace Tutor.Student.MVVM.ViewModel
{
    public sealed class XiaoLargeReplayPageViewModel : LargeReplayPageViewModelBase
    {
        /// <summary>
        /// PreferredConstructor makes SimpleIoc build the view model through this constructor.
        /// </summary>
        [PreferredConstructor]
        public XiaoLargeReplayPageViewModel(IEpisodeService episodeService, ITeamService teamService,
                                            IUserRoleService userRoleService, IUserInfoService userInfoService,
                                            IReplayPlayerStarvingStateChangedAware starvingStateChangedAware, ILessonReplayPage page)
            : base(episodeService, teamService, userRoleService, userInfoService, starvingStateChangedAware, page)
        {
        }
        /// <summary>
        /// Obsolete as an error, so compiled code cannot call it.
        /// </summary>
        [System.Obsolete("Design only", true)]
        public XiaoLargeReplayPageViewModel()
        {
        }
    }
}
