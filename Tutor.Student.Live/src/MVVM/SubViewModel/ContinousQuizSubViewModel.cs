/*
 * The continuous-quiz part of the English large-class replay (XiaoLargeEngReplayPageViewModel).
 */
using Tutor.Foundation.Service;
using Tutor.Logic.ViewModel;
using Tutor.Student.Model;
using Tutor.Student.MVVM.Interface;

namespace Tutor.Student.MVVM.SubViewModel
{
    public class ContinousQuizSubViewModel : TutorViewModelBase<IRoomPageModel>
    {
        // The replay passes the message-box and count-down services as null; the last argument is
        // the room view model as quiz-state listener.
        public ContinousQuizSubViewModel(IEpisodeService episodeService, ITeamService teamService, IUserRoleService userRoleService,
            IMessageBoxService messageBoxService, IDataModelProvider<IRoomPageModel> provider, IKeynoteAware keynoteAware,
            ICountDownTimerService countDownTimerService, ILiveQuizAware liveQuizAware)
            : base(provider)
        {
        }
    }
}
