/*
 * Live view model for the large-class English room. The base builds the shared sub view models;
 * this class then adds an English quiz, a speaking sub view model and a team speaking rank. Each
 * of the three reuses the base's PdfContent and is appended to SubViewModels.
 */
using GalaSoft.MvvmLight.Ioc;
using Tutor.Foundation.Service;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.SubViewModel;

namespace Tutor.Student.MVVM.ViewModel
{
    public sealed class XiaoLargeEngLivePageViewModel : LargeLivePageViewModelBase
    {
        [PreferredConstructor]
        public XiaoLargeEngLivePageViewModel(IEpisodeService episodeService, ITeamService teamService,
            IUserRoleService userRoleService, IUserInfoService userInfoService,
            IMessageBoxService messageBoxService, ILessonLivePage page, ICountDownTimerService countDownTimerService)
            : base(episodeService, teamService, userRoleService, userInfoService, messageBoxService, page)
        {
            // The live quiz gets the team service and null for replay progress.
            EnglishQuiz = new StudentSingleEnglishQuizSubViewModel(episodeService, teamService, this, null, PdfContent);
            SubViewModels.Add(EnglishQuiz);

            // The team id falls back to 0 when there is no team service or no team.
            XiaoSpeaking = new XiaoSpeakingSubViewModel(episodeService, messageBoxService, userRoleService, PdfContent, countDownTimerService, teamService?.Team?.TeamId ?? 0);
            SubViewModels.Add(XiaoSpeaking);

            XiaoLargeTeamSpeakingStarRank = new XiaoLargeTeamSpeakingRankSubViewModel(this, episodeService, teamService, PdfContent);
            SubViewModels.Add(XiaoLargeTeamSpeakingStarRank);
        }
        /// <summary>
        /// Design-time only, so any compiled call fails.
        /// </summary>
        [System.Obsolete("Design only", true)]
        public XiaoLargeEngLivePageViewModel()
        {
        }

        public StudentSingleEnglishQuizSubViewModel EnglishQuiz { get; }
        public XiaoSpeakingSubViewModel XiaoSpeaking { get; }
        public XiaoLargeTeamSpeakingRankSubViewModel XiaoLargeTeamSpeakingStarRank { get; }
    }
}
