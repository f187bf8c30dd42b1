/*
 * Live view model for the large-class page that adds nothing to LargeLivePageViewModelBase and,
 * unlike the Xiao variant, builds no speaking sub view model.
 */
using GalaSoft.MvvmLight.Ioc;
using Tutor.Foundation.Service;
using Tutor.Student.MVVM.Interface;

namespace Tutor.Student.MVVM.ViewModel
{
    public sealed class ZhongLargeLivePageViewModel : LargeLivePageViewModelBase
    {
        /// <summary>
        /// PreferredConstructor makes SimpleIoc use this constructor.
        /// </summary>
        [PreferredConstructor]
        public ZhongLargeLivePageViewModel(IEpisodeService episodeService, ITeamService teamService,
            IUserRoleService userRoleService, IUserInfoService userInfoService,
            IMessageBoxService messageBoxService, ILessonLivePage page)
            : base(episodeService, teamService, userRoleService, userInfoService, messageBoxService, page)
        {
        }
        [System.Obsolete("Design only", true)]
        public ZhongLargeLivePageViewModel()
        {
        }
    }
}
