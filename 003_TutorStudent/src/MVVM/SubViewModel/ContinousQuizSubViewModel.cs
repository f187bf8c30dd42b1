/*
 * The continuous-quiz part of the English large-class replay. Only its construction is known from
 * the code (XiaoLargeEngReplayPageViewModel); nothing reads it yet.
 */
using Tutor.Foundation.Service;
using Tutor.Logic.ViewModel;
using Tutor.Student.Model;
using Tutor.Student.MVVM.Interface;

namespace Tutor.Student.MVVM.SubViewModel
{
    public class ContinousQuizSubViewModel : TutorViewModelBase<IRoomPageModel>
    {
        // Guess: the two arguments the replay passes as null are the live room's message-box and
        // count-down services; the last one is the room view model as quiz-state listener.
        public ContinousQuizSubViewModel(IEpisodeService episodeService, ITeamService teamService, IUserRoleService userRoleService,
            IMessageBoxService messageBoxService, IDataModelProvider<IRoomPageModel> provider, IKeynoteAware keynoteAware,
            ICountDownTimerService countDownTimerService, ILiveQuizAware liveQuizAware)
            : base(provider)
        {
        }
    }
}
