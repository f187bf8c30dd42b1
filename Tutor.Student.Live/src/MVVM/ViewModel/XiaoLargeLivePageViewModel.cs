/*
 * Live view model for the large-class page that builds a Xiao speaking sub view model from the
 * same services plus a countdown timer, and adds it to SubViewModels next to those the base keeps.
 */
using GalaSoft.MvvmLight.Ioc;
using Tutor.Foundation.Service;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.SubViewModel;

namespace Tutor.Student.MVVM.ViewModel
{
    public sealed class XiaoLargeLivePageViewModel : LargeLivePageViewModelBase
    {
        [PreferredConstructor]
        public XiaoLargeLivePageViewModel(IEpisodeService episodeService, ITeamService teamService,
            IUserRoleService userRoleService, IUserInfoService userInfoService,
            IMessageBoxService messageBoxService, ILessonLivePage page, ICountDownTimerService countDownTimerService)
            : base(episodeService, teamService, userRoleService, userInfoService, messageBoxService, page)
        {
            // The team id is 0 when the team service or its team is null.
            XiaoSpeaking = new XiaoSpeakingSubViewModel(episodeService, messageBoxService, userRoleService, PdfContent, countDownTimerService, teamService?.Team?.TeamId ?? 0);
            SubViewModels.Add(XiaoSpeaking);
        }
        /// <summary>
        /// Obsolete as an error, so any compiled call is rejected.
        /// </summary>
        [System.Obsolete("Design only", true)]
        public XiaoLargeLivePageViewModel()
        {
        }

        public XiaoSpeakingSubViewModel XiaoSpeaking { get; }
    }
}
