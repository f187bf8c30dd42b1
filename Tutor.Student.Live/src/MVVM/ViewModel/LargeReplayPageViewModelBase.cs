/*
 * The large-class replay view model: the sub view models of the large live room that a replay
 * shows, the replay progress and marks, and the replay agent over a large-room dispatcher. The
 * player's seek result rebuilds the chat and prefetches the data up to the next page turn.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;
using Tutor.Foundation.Thread;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Logic.Storage;
using Tutor.Logic.ViewModel;
using Tutor.Student.Agent;
using Tutor.Student.Model;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.Model;
using Tutor.Student.MVVM.SubViewModel;
using Tutor.Student.MVVM.SubViewModel.ChatSubViewModel;
using Tutor.Student.Replay;

namespace Tutor.Student.MVVM.ViewModel
{
    /// <summary>
    /// Replay view model for a large class. The constructor builds the sub view models, a
    /// large-room dispatcher and a replay agent. StartReplay runs the agent, and its completion
    /// creates the player at the start position. A finished seek rebuilds chat from the simulated
    /// messages and prefetches data.
    /// </summary>
    public class LargeReplayPageViewModelBase : TutorRoomPageViewModel<LargeRoomPageModel>, IReplayPageViewModel, IReplayPlayerMessageHandler, ILiveQuizAware
    {
        /// <summary>
        /// A positive InitialNpt takes precedence over InitialProgress when the player is created.
        /// </summary>
        public long InitialNpt { get; set; }
        public double InitialProgress { get; set; }

        private readonly int _episodeId;
        private readonly IReplayPlayerStarvingStateChangedAware _replayStarvingAware;
        private readonly ReplayEnterRoomAgent _replayAgent;
        private readonly BaseCommandDispatcher _commandDispatcher;
        private EpisodeReplayInfoVo _replayInfo;
        private bool _isCleanedUp;
        private bool _isMaximized;

        [PreferredConstructor]
        public LargeReplayPageViewModelBase(IEpisodeService episodeService, ITeamService teamService,
                                            IUserRoleService userRoleService, IUserInfoService userInfoService,
                                            IReplayPlayerStarvingStateChangedAware starvingStateChangedAware, ILessonReplayPage page)
            : base(new LargeRoomPageModel())
        {
            var episodeDetail = episodeService.EpisodeDetail;
            _episodeId = episodeDetail.Id;
            _replayStarvingAware = starvingStateChangedAware;

            // The chat store is dropped before the sub view models are built.
            StorageHelper.Chat.DropDb();

            Assist = new LargeAssistSubViewModel(episodeService, this);
            PdfContent = new PdfContentSubViewModel(episodeService, page);
            Canvas = new CanvasSubViewModel();
            Mic = new LargeMicSubViewModel();
            Video = new VideoSubViewModel();
            LessonStatus = new StatusSubViewModel(this);
            ReplayProgress = new ReplayProgressSubViewModel();
            ReplayMark = new ReplayMarkSubViewModel(episodeService, LessonStatus, ReplayProgress, page);
            // Without a team, the team id passed on is 0.
            Speaking = new SpeakingSubViewModel(episodeService, page, userRoleService, PdfContent, teamService.Team?.TeamId ?? 0);
            Ballot = new LargeBallotSubViewModel(episodeService, page, userRoleService);
            Recess = new LargeRecessSubViewModel(ReplayProgress, this);
            TeamScoreRank = new LargeTeamScoreRankSubViewModel(this);
            Chat = new StudentChatSubViewModel(null, teamService, true);

            // The list holds all thirteen sub view models built above.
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
                Ballot,
                Recess,
                TeamScoreRank,
                Chat
            };

            // Protos, errors and engine messages are routed to the Notify methods, with the
            // dispatcher flagged as replay.
            _commandDispatcher = new LargeCommandDispatcher(NotifyProtoMessage, NotifyError, NotifyEngineMessage, NotifyMediaPlayerEngineMessage)
            {
                Replay = true
            };
            _replayAgent = new ReplayEnterRoomAgent(episodeDetail, _commandDispatcher)
            {
                CompleteHandler = OnReplayEnterRoomAgentComplete,
                ErrorHandler = OnReplayEnterRoomAgentError
            };
            // The agent is added to the cleanup list, so it is disposed together with the view
            // model.
            AddToCleanupList(_replayAgent);
        }

        /// <summary>
        /// Obsolete with error set to true, so any code calling this constructor fails to compile.
        /// </summary>
        [System.Obsolete("Design only", true)]
        public LargeReplayPageViewModelBase() : base(new LargeRoomPageModel())
        {
        }

        private void OnReplayEnterRoomAgentError(ApiErrorMessage msg)
        {
            Messenger.Default.Send(msg);
        }

        private void OnReplayEnterRoomAgentComplete(EpisodeReplayInfoVo info)
        {
            // A completion that arrives after Cleanup is ignored, so no player is created for a
            // view model that is gone.
            if (_isCleanedUp)
                return;
            _replayInfo = info;
            // The history chunk handler is attached before the player exists, so chunks loaded for
            // it reach chat.
            _replayAgent.ReplayDataAgent.HistoryChunkCompleteHandler = OnHistoryChunkComplete;
            ReplayProgress.DurationTime = _replayInfo.DurationMs;
            // Page-to-point seeking is enabled only when the summary has PageToInfo.
            ReplayProgress.PageToPointSupported = _replayInfo.SummaryInfo?.PageToInfo != null;
            ReplayProgress.PageToInfo = _replayInfo.SummaryInfo?.PageToInfo;
            ReplayMark.GetAllMarks();
            // For example, InitialNpt 0, progress 0.25 and duration 3,600,000 ms give a start of
            // 900,000.
            InitialNpt = InitialNpt > 0 ? InitialNpt : (long) (InitialProgress * ReplayProgress.DurationTime);
            // Played protos go through the same dispatcher as the agent's, and player messages go
            // to NotifyReplayPlayerMessage.
            ReplayProgress.Player = new ReplayPlayer(_commandDispatcher.DispatchProto,
                NotifyReplayPlayerMessage, info, _replayAgent.ReplayDataAgent, SimulateRoomType.Large, InitialNpt, _replayStarvingAware, null);
        }

        public void StartReplay()
        {
            // Any existing player is destroyed first, so a restart such as Reconnect doesn't leave
            // two players running.
            ReplayProgress.DestroyPlayer();
            _replayAgent?.StartAgent();
        }

        public LargeAssistSubViewModel Assist { get; }
        public ChatSubViewModelBase Chat { get; private set; }
        public PdfContentSubViewModel PdfContent { get; }
        public LargeMicSubViewModel Mic { get; }
        public VideoSubViewModel Video { get; private set; }
        public CanvasSubViewModel Canvas { get; }
        public StatusSubViewModel LessonStatus { get; }
        public ReplayMarkSubViewModel ReplayMark { get; }
        public ReplayProgressSubViewModel ReplayProgress { get; }
        public SpeakingSubViewModel Speaking { get; }
        public LargeBallotSubViewModel Ballot { get; }
        public LargeRecessSubViewModel Recess { get; }
        public LargeTeamScoreRankSubViewModel TeamScoreRank { get; }

        public bool IsMaximized
        {
            get { return _isMaximized; }
            set { Set(() => IsMaximized, ref _isMaximized, value); }
        }

        public override void Cleanup()
        {
            // The flag is set first, so an agent completion that arrives later is dropped. The
            // engine is destroyed on the engine loop.
            _isCleanedUp = true;
            EngineLoop.RunInLoop(EngineManager.Destroy);
            base.Cleanup();
        }

        public void Reconnect()
        {
            // Video is reset and chat cleared, then replay restarts from the current elapsed time.
            Video.Reset();
            Chat.ClearChatMessage();
            InitialNpt = ReplayProgress.ElapsedTime;
            StartReplay();
        }

        private void PrefetchChunks(long currentNpt)
        {
            // Prefetches from the current time up to the next page turn. The first chunk is
            // included only if chat history at 0 is not enough.
            var nextPageNpt = ReplayProgress.GetNextPageNpt(currentNpt);
            bool downloadFirstChunk = !Chat.IsHistoryMessageEnough(0);
            _replayAgent.ReplayDataAgent.PreDownloadChunks(_episodeId, currentNpt, nextPageNpt, downloadFirstChunk);
        }

        private void OnHistoryChunkComplete(ReplayUserDataChunk chunk)
        {
            // The chunk callback may arrive off the UI thread, so chat is updated on the UI
            // thread.
            UIHelper.RunInUIThread(() => Chat.SetHistoryChatMessages(chunk));
        }

        public void OnReplayMessage(ReplayPlayerMessage message)
        {
            // Only SeekFinished is handled here; other message types are ignored.
            switch (message.MessageType)
            {
                case ReplayPlayerMessageType.SeekFinished:
                    OnSeekFinished((LargeReplaySimulateRoom) message.SimulateRoom);
                    break;
            }
        }

        public void OnSeekFinished(LargeReplaySimulateRoom simulateRoom)
        {
            if (simulateRoom == null)
                return;

            // The elapsed time is updated first, because the chunk index and the prefetch both
            // read it.
            ReplayProgress.UpdateElapsedTime();

            var protos = simulateRoom.SimulateMessages;
            int chunkIndex = _replayAgent.ReplayDataAgent.GetUserDataChunkIndexAtNpt(ReplayProgress.ElapsedTime);
            Chat.OnSimulateRoomStopped(chunkIndex, protos);
            PrefetchChunks(ReplayProgress.ElapsedTime);
            // If no replay engine tuple exists, the reset confirmation is skipped.
            EngineManager.ReplayEngineTuple?.ConfirmReset();
        }

        public void Dispose()
        {
            // After this, Video and Chat are null.
            Video = null;
            Chat.Dispose();
            Chat = null;
        }

        public virtual void UpdateQuizState(bool inQuiz)
        {
            // The quiz flag is copied to the PDF content and to the lesson status's exercise flag.
            PdfContent.InQuiz = inQuiz;
            LessonStatus.InExercise = inQuiz;
        }
    }
}
