/*
 * Constructor half of the small-class replay view model (the rest is in SmallRoomPageViewModelBase.cs):
 * builds the sub view models the replay pages use and the replay agent over a small-room dispatcher.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight.Ioc;
using Tutor.Foundation.Service;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Logic.Storage;
using Tutor.Logic.ViewModel;
using Tutor.Student.Agent;
using Tutor.Student.Model;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.SubViewModel;
using Tutor.Student.MVVM.SubViewModel.ChatSubViewModel;
using Tutor.Student.Replay;

namespace Tutor.Student.MVVM.ViewModel
{
    public partial class SmallReplayPageViewModelBase : IReplayPlayerMessageHandler
    {
        /// <summary>
        /// Constructor preferred by SimpleIoc.
        /// </summary>
        [PreferredConstructor]
        public SmallReplayPageViewModelBase(IEpisodeService episodeService, IUserInfoService userInfoService,
            IReplayPlayerStarvingStateChangedAware starvingStateChangedAware, ISmallReplayPage page)
            : base(new SmallRoomPageModel())
        {
            var episodeDetail = episodeService.EpisodeDetail;
            // Resolved from the container, so LiveViewModelLocator must have registered this
            // room's services before this runs.
            var userRoleService = SimpleIoc.Default.GetInstance<IUserRoleService>();
            _episodeId = episodeDetail.Id;
            _replayStarvingAware = starvingStateChangedAware;

            // Chat storage is dropped before the chat sub view model below is built.
            StorageHelper.Chat.DropDb();

            // The sub view models are created in an order that their arguments need. LessonStatus
            // and ReplayProgress come before ReplayMark, and PdfContent comes before Speaking,
            // RolePlay and EnglishQuiz.
            Assist = new SmallAssistSubViewModel(this);
            PdfContent = new PdfContentSubViewModel(episodeService, page);
            Canvas = new CanvasSubViewModel();
            Mic = new SmallMicSubViewModel();
            Video = new VideoSubViewModel();
            LessonStatus = new StatusSubViewModel(this);
            ReplayProgress = new ReplayProgressSubViewModel();
            ReplayMark = new ReplayMarkSubViewModel(episodeService, LessonStatus, ReplayProgress, page);
            Speaking = new SpeakingSubViewModel(episodeService, page, userRoleService, PdfContent, 0);
            RolePlay = new SmallRolePlaySubViewModel(PdfContent, page);
            Reward = new SmallRewardSubViewModel(episodeService, userRoleService, this);
            Chat = new StudentChatSubViewModel(null, null, true) {IsVisible = true};
            // Unlike the large live room, the quiz here gets no team service, and it gets
            // ReplayProgress where the live room passes null.
            EnglishQuiz = new StudentSingleEnglishQuizSubViewModel(episodeService, null, this, ReplayProgress, PdfContent) {IsSmall = true};

            // All thirteen sub view models created above are listed here.
            SubViewModels = new List<GaldaVanViewModelBase>
            {
                Assist,
                PdfContent,
                Canvas,
                Mic,
                Video,
                LessonStatus,
                ReplayProgress,
                ReplayMark,
                Speaking,
                RolePlay,
                Reward,
                Chat,
                EnglishQuiz
            };

            // The dispatcher reports back through the base's Notify methods, including the media
            // player one. Replay is switched on right after construction.
            _commandDispatcher = new SmallCommandDispatcher(NotifyProtoMessage, NotifyError, NotifyEngineMessage, NotifyMediaPlayerEngineMessage)
            {
                Replay = true
            };
            // The handler reads the _replayAgent field when it runs, not when it is built, so the
            // field is set by the time completion arrives.
            _replayAgent = new ReplayEnterRoomAgent(episodeDetail, _commandDispatcher)
            {
                CompleteHandler = info =>
                {
                    // The data agent is made anew each time the replay is entered.
                    _replayAgent.ReplayDataAgent.HistoryChunkCompleteHandler = OnHistoryChunkComplete;
                    OnReplayEnterRoomAgentComplete(info);
                },
                ErrorHandler = OnReplayEnterRoomAgentError
            };
            // The agent's release is left to the cleanup list.
            AddToCleanupList(_replayAgent);
        }

        /// <summary>
        /// Design-time only: compiled calls fail, and the instance has no sub view models,
        /// dispatcher or agent.
        /// </summary>
        [System.Obsolete("Design only", true)]
        public SmallReplayPageViewModelBase() : base(new SmallRoomPageModel())
        {
        }
    }
}
