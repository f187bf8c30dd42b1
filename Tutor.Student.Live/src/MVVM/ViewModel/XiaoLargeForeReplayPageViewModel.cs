/*
 * Large replay page that adds one speaking sub view model, built after the base constructor has
 * created PdfContent, and appends it to SubViewModels with the base ones.
 */
using GalaSoft.MvvmLight.Ioc;
using Tutor.Foundation.Service;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.SubViewModel;
using Tutor.Student.Replay;

namespace Tutor.Student.MVVM.ViewModel
{
    public sealed class XiaoLargeForeReplayPageViewModel : LargeReplayPageViewModelBase
    {
        [PreferredConstructor]
        public XiaoLargeForeReplayPageViewModel(IEpisodeService episodeService, ITeamService teamService,
                                                         IUserRoleService userRoleService, IUserInfoService userInfoService, 
                                                         IReplayPlayerStarvingStateChangedAware starvingStateChangedAware, ILessonReplayPage page
            ) 
            : base(episodeService, teamService, userRoleService, userInfoService, starvingStateChangedAware, page)
        {
            // Unlike the live page, no countdown timer is passed (null), and the page fills the
            // second slot; a missing team gives team id 0.
            XiaoSpeaking = new XiaoSpeakingSubViewModel(episodeService, page, userRoleService, PdfContent, null, teamService?.Team?.TeamId ?? 0);
            SubViewModels.Add(XiaoSpeaking);
        }
        [System.Obsolete("Design only", true)]
        public XiaoLargeForeReplayPageViewModel()
        {
        }
        public XiaoSpeakingSubViewModel XiaoSpeaking { get; }
    }
}
