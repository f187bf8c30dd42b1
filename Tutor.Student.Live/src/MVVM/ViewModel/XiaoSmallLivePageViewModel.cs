/*
 * Live view model for the small-class page that builds a Xiao speaking sub view model and
 * registers it in SubViewModels.
 */
using GalaSoft.MvvmLight.Ioc;
using Tutor.Foundation.Service;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.SubViewModel;

namespace Tutor.Student.MVVM.ViewModel
{
    public sealed class XiaoSmallLivePageViewModel : SmallLivePageViewModelBase
    {
        [PreferredConstructor]
        public XiaoSmallLivePageViewModel(IEpisodeService episodeService,
            IUserRoleService userRoleService, IUserInfoService userInfoService, ISmallLivePage page)
            : base(episodeService, userRoleService, userInfoService, page)
        {
            // The page stands in for the message box service, and the cast gives a null timer when
            // the page does not implement ICountDownTimerService; the team id is fixed at 0.
            XiaoSpeaking = new XiaoSpeakingSubViewModel(episodeService, page, userRoleService, PdfContent, page as ICountDownTimerService, 0);
            SubViewModels.Add(XiaoSpeaking);
        }

        [System.Obsolete("Design only", true)]
        public XiaoSmallLivePageViewModel()
        {
        }

        public XiaoSpeakingSubViewModel XiaoSpeaking { get; }
    }
}
