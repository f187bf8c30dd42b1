/*
 * Replay view model for the small-class page that builds a Xiao speaking sub view model and
 * registers it in SubViewModels.
 */
using GalaSoft.MvvmLight.Ioc;
using Tutor.Foundation.Service;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.SubViewModel;
using Tutor.Student.Replay;

namespace Tutor.Student.MVVM.ViewModel
{
    public sealed class XiaoSmallReplayPageViewModel : SmallReplayPageViewModelBase
    {
        [PreferredConstructor]
        public XiaoSmallReplayPageViewModel(IEpisodeService episodeService, IUserInfoService userInfoService,
                                            IReplayPlayerStarvingStateChangedAware starvingStateChangedAware, ISmallReplayPage page)
            : base(episodeService, userInfoService, starvingStateChangedAware, page)
        {
            // The user role service is taken from SimpleIoc's default container rather than
            // injected, so it must be registered before this runs; no countdown timer is passed
            // and the team id is 0.
            XiaoSpeaking = new XiaoSpeakingSubViewModel(episodeService, page, SimpleIoc.Default.GetInstance<IUserRoleService>(), PdfContent, null, 0);
            SubViewModels.Add(XiaoSpeaking);
        }

        [System.Obsolete("Design only", true)]
        public XiaoSmallReplayPageViewModel()
        {
        }

        public XiaoSpeakingSubViewModel XiaoSpeaking { get; }
    }
}
