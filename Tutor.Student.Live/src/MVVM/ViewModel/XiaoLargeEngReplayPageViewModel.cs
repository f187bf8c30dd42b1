/*
 * Large English replay page that adds an English quiz, a continuous quiz, a speaking view model
 * and a team speaking-rank view model to the base replay page. Each is built from ReplayProgress,
 * PdfContent and the services after the base constructor has run, and is appended to SubViewModels
 * so it is handled with the base ones.
 */
using GalaSoft.MvvmLight.Ioc;
using Tutor.Foundation.Service;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.SubViewModel;
using Tutor.Student.Replay;

namespace Tutor.Student.MVVM.ViewModel
{
    public sealed class XiaoLargeEngReplayPageViewModel : LargeReplayPageViewModelBase
    {
        [PreferredConstructor]
        public XiaoLargeEngReplayPageViewModel(IEpisodeService episodeService, ITeamService teamService,
                                                         IUserRoleService userRoleService, IUserInfoService userInfoService, 
                                                         IReplayPlayerStarvingStateChangedAware starvingStateChangedAware, ILessonReplayPage page
            ) 
            : base(episodeService, teamService, userRoleService, userInfoService, starvingStateChangedAware, page)
        {
            // Relies on the base constructor having already created ReplayProgress and PdfContent.
            EnglishQuiz = new StudentSingleEnglishQuizSubViewModel(episodeService, teamService, this, ReplayProgress, PdfContent);
            SubViewModels.Add(EnglishQuiz);

            // This instance is passed in two argument positions.
            ContinousQuiz = new ContinousQuizSubViewModel(episodeService, teamService, userRoleService, null, this, PdfContent,null, this);
            SubViewModels.Add(ContinousQuiz);

            // The team id falls back to 0 when the team service or its Team is null.
            XiaoSpeaking = new XiaoSpeakingSubViewModel(episodeService, page, userRoleService, PdfContent, null, teamService?.Team?.TeamId ?? 0);
            SubViewModels.Add(XiaoSpeaking);

            XiaoLargeTeamSpeakingStarRank = new XiaoLargeTeamSpeakingRankSubViewModel(this, episodeService, teamService, PdfContent);
            SubViewModels.Add(XiaoLargeTeamSpeakingStarRank);
        }
        [System.Obsolete("Design only", true)]
        public XiaoLargeEngReplayPageViewModel()
        {
        }
        public StudentSingleEnglishQuizSubViewModel EnglishQuiz { get; }
        public ContinousQuizSubViewModel ContinousQuiz { get; }
        public XiaoSpeakingSubViewModel XiaoSpeaking { get; }
        public XiaoLargeTeamSpeakingRankSubViewModel XiaoLargeTeamSpeakingStarRank { get; }
    }
}
