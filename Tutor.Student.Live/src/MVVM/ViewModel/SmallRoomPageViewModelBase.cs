/*
 * Drives replay of a small-room lesson. StartReplay destroys any existing player and starts the
 * replay agent; when the agent completes, OnReplayEnterRoomAgentComplete stores the replay info,
 * configures ReplayProgress, loads marks, works out the start position and builds a ReplayPlayer
 * whose protos feed the command dispatcher. After each seek, OnSeekFinished refreshes elapsed
 * time, hands the simulated messages to chat, prefetches data chunks and confirms the engine
 * reset. Reconnect clears video and chat and restarts from the current elapsed time, and
 * _isCleanedUp makes any completion that arrives after Cleanup a no-op.
 */
using GalaSoft.MvvmLight.Ioc;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.SmallProto;
using Tutor.Foundation.Service;
using Tutor.Foundation.Thread;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Logic.Storage;
using Tutor.Logic.ViewModel;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.Model;
using Tutor.Student.MVVM.SubViewModel;
using Tutor.Student.MVVM.SubViewModel.ChatSubViewModel;
using Tutor.Student.Model;
using Tutor.Student.Replay;
using Tutor.Student.Agent;

namespace Tutor.Student.MVVM.ViewModel
{
    /// <summary>
    /// Adds nothing to the base class; both constructors only forward.
    /// </summary>
    public sealed class ZhongSmallReplayPageViewModel : SmallReplayPageViewModelBase
    {
        public ZhongSmallReplayPageViewModel(IEpisodeService episodeService, IUserInfoService userInfoService,
                                              IReplayPlayerStarvingStateChangedAware starvingStateChangedAware, Interface.ISmallReplayPage page)
            : base(episodeService, userInfoService, starvingStateChangedAware, page)
        {
        }

        [System.Obsolete("Design only", true)]
        public ZhongSmallReplayPageViewModel()
        {
        }
    }
    public partial class SmallReplayPageViewModelBase : TutorRoomPageViewModel<SmallRoomPageModel>, IReplayPageViewModel
    {
        /// <summary>
        /// Start position, in the same unit as ReplayProgress.DurationTime; when positive it takes
        /// precedence over InitialProgress.
        /// </summary>
        public long InitialNpt { get; set; }
        /// <summary>
        /// Fraction of the total duration, used only when InitialNpt is not positive.
        /// </summary>
        public double InitialProgress { get; set; }

        private readonly int _episodeId;
        private readonly IReplayPlayerStarvingStateChangedAware _replayStarvingAware;
        private EpisodeReplayInfoVo _replayInfo;
        private readonly ReplayEnterRoomAgent _replayAgent;
        private readonly BaseCommandDispatcher _commandDispatcher;
        /// <summary>
        /// Set by Cleanup so that a late agent completion does not build a player for a page that
        /// is gone.
        /// </summary>
        private bool _isCleanedUp;
        private bool _isMaximized;

        private void OnReplayEnterRoomAgentError(ApiErrorMessage msg)
        {
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(msg);
        }
        private void OnReplayEnterRoomAgentComplete(EpisodeReplayInfoVo info)
        {
            if (_isCleanedUp)
                return;
            _replayInfo = info;
            // DurationTime must be set before InitialNpt is derived below, because the derivation
            // multiplies by it.
            ReplayProgress.DurationTime = _replayInfo.DurationMs;
            // Page-to-point support is true only when both the summary info and its PageToInfo are
            // present.
            ReplayProgress.PageToPointSupported = _replayInfo.SummaryInfo?.PageToInfo != null;
            ReplayProgress.PageToInfo = _replayInfo.SummaryInfo?.PageToInfo;
            ReplayMark.GetAllMarks();
            // Example: with InitialNpt 0, InitialProgress 0.25 and a duration of 3,600,000,
            // playback starts at 900,000.
            InitialNpt = InitialNpt > 0 ? InitialNpt : (long) (InitialProgress * ReplayProgress.DurationTime);
            // The player pushes protos into the dispatcher and player messages into
            // NotifyReplayPlayerMessage, starting at InitialNpt and drawing data from the agent's
            // ReplayDataAgent.
            var replayPlayer = new ReplayPlayer(_commandDispatcher.DispatchProto,
                NotifyReplayPlayerMessage, info, _replayAgent.ReplayDataAgent, SimulateRoomType.Small, InitialNpt, _replayStarvingAware, null);
            ReplayProgress.Player = replayPlayer;
        }
        public void StartReplay()
        {
            // The old player is destroyed first; its replacement is only created once the agent
            // completes.
            ReplayProgress.DestroyPlayer();
            _replayAgent?.StartAgent();
        }

        public SmallAssistSubViewModel Assist { get; }
        public ChatSubViewModelBase Chat { get; private set; }
        public PdfContentSubViewModel PdfContent { get; private set; }
        public SmallMicSubViewModel Mic { get; }
        public VideoSubViewModel Video { get; private set; }
        public CanvasSubViewModel Canvas { get; private set; }
        public StatusSubViewModel LessonStatus { get; }
        public ReplayMarkSubViewModel ReplayMark { get; }
        public ReplayProgressSubViewModel ReplayProgress { get; }
        public SpeakingSubViewModel Speaking { get; }
        public StudentSingleEnglishQuizSubViewModel EnglishQuiz { get; }
        public SmallRolePlaySubViewModel RolePlay { get; }
        public SmallRewardSubViewModel Reward { get; }
        public bool IsMaximized
        {
            get { return _isMaximized; }
            set { Set(() => IsMaximized, ref _isMaximized, value); }
        }

        public override void Cleanup()
        {
            _isCleanedUp = true;
            EngineLoop.RunInLoop(EngineManager.Destroy);
            base.Cleanup();
        }

        public void Reconnect()
        {
            Video.Reset();
            Chat.ClearChatMessage();
            // Setting InitialNpt to the elapsed time lets the restart resume where playback was;
            // if elapsed is 0, the start falls back to InitialProgress.
            InitialNpt = ReplayProgress.ElapsedTime;//可能需要下载至少 一个chunk
            StartReplay();
        }

        private void PrefetchChunks(long currentNpt)
        {
            // Prefetches from the current position up to the next page; the first chunk is also
            // requested when chat history is not yet enough for index 0.
            var nextPageNpt = ReplayProgress.GetNextPageNpt(currentNpt);
            bool downloadFirstChunk = !Chat.IsHistoryMessageEnough(0);
            _replayAgent.ReplayDataAgent.PreDownloadChunks(_episodeId, currentNpt, nextPageNpt, downloadFirstChunk);
        }
        private void OnHistoryChunkComplete(ReplayUserDataChunk chunk)
        {
            // The chat update runs on the UI thread, not on the thread that delivered the chunk.
            UIHelper.RunInUIThread(() => Chat.SetHistoryChatMessages(chunk));
        }
        public void OnReplayMessage(ReplayPlayerMessage message)
        {
            // Only SeekFinished is handled; every other message type is ignored.
            switch (message.MessageType)
            {
                case ReplayPlayerMessageType.SeekFinished:
                    OnSeekFinished((SmallReplaySimulateRoom) message.SimulateRoom);
                    break;
            }
        }

        public void OnSeekFinished(SmallReplaySimulateRoom simulateRoom)
        {
            if (simulateRoom == null)
                return;

            // Elapsed time is refreshed first because both the chunk index and the prefetch below
            // read it.
            ReplayProgress.UpdateElapsedTime();

            var protos = simulateRoom.SimulateMessages;
            int chunkIndex = _replayAgent.ReplayDataAgent.GetUserDataChunkIndexAtNpt(ReplayProgress.ElapsedTime);
            Chat.OnSimulateRoomStopped(chunkIndex, protos);
            PrefetchChunks(ReplayProgress.ElapsedTime);
            // Null-conditional, so nothing is confirmed when no replay engine exists.
            EngineManager.ReplayEngineTuple?.ConfirmReset();
        }

        public void Dispose()
        {
            // Video is only released, while Chat is disposed and then released.
            Video = null;
            Chat.Dispose();
            Chat = null;
        }

        public void UpdateQuizState(bool inQuizzing)
        {
            LessonStatus.InExercise = inQuizzing;
        }
    }


}
