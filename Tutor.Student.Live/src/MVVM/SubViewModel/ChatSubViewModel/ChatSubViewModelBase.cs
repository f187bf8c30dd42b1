/*
 * Keeps the chat pane state for a live or replayed class. OnProtoMessage routes each incoming
 * protocol message to a handler, which turns it into a ChatItem and adds it to ChatItemCacheList.
 * A 100 ms dispatcher timer then moves that cache into the Messages collection in one batch and
 * asks the view to scroll. Subclasses decide what is shown or banned through the abstract
 * NeedShow/NeedBan/NeedHandle predicates. Locally sent text and mentor images go through the same
 * cache, and IsContainMineMessage makes that batch scroll to the user's own item. In replay,
 * OnSimulateRoomStopped sets a chunk index and offset, SetHistoryChatMessages accepts only the
 * chunk right before that position, and CheckNoMoreHistoryMessages stops loading once the count or
 * chunk limits are reached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Helpers;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using Tutor.Foundation.Chat;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Proto.Extension;
using Tutor.Foundation.Proto.Interface;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Foundation.Proto.SmallProto;
using Tutor.Foundation.Service;
using Tutor.Foundation.Util;
using Tutor.Logic.Agent;
using Tutor.Logic.Chat;
using Tutor.Logic.Frog;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;
using Tutor.Student.Agent;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.Control;
using Tutor.Student.Replay;
using StudentEnterResultProto = Tutor.Foundation.Proto.LargeProto.StudentEnterResultProto;
using RoomConfigProto = Tutor.Foundation.Proto.LargeProto.RoomConfigProto;
namespace Tutor.Student.MVVM.SubViewModel.ChatSubViewModel
{
    /// <summary>
    /// Abstract base: derived view models supply the visibility and ban rules through the abstract
    /// predicates and may override the virtual BuildChatItem, OnTeamInfo, OnMemberShip,
    /// OnSystemMessage and PullMessage hooks.
    /// </summary>
    public abstract class ChatSubViewModelBase : TutorViewModelBase,
        IProtoMessageHandler,
        IReplayPlayerMessageHandler,
        IDisposable
    {
        /// <summary>
        /// Interval2000 is the one-shot send cooldown. Interval5000 is also the key under which
        /// ReleaseUnnecessaryMemory is registered with TimerCenter, so Cleanup must remove it with
        /// the same value.
        /// </summary>
        private const double Interval2000 = 2000.0;
        private const double Interval5000 = 5000.0;

        /// <summary>
        /// Thresholds for ReleaseUnnecessaryMemory: 250 messages pulled within one 5-second window
        /// force a collection even if the last one ran 10 seconds ago, and a quiet minute also
        /// forces one.
        /// </summary>
        private const int OneMinuteInMillisecond = 1000 * 60;
        private const int MaxMessageCountIn5Second = 200;
        /// <summary>
        /// Replay history is read from at most two earlier chunks, offsets 1 and 2 behind the chunk
        /// where the seek landed.
        /// </summary>
        private const int HistoryChunkCountLimit = 2;

        private const string DebugMessagePattern = "^Debug -(?<switch>on|off)";
        /// <summary>
        /// Hint texts returned by ChatFilterButtonHint: ChatSeeMentor while the filter is off,
        /// ChatSeeAll while it is on.
        /// </summary>
        private const string ChatSeeAll = "点击查看全部发言";
        private const string ChatSeeMentor = "点击只看老师/助教发言";
        
        /// <summary>
        /// Recreated on every RefreshSendTimer call; one-shot, so Sendable flips back only once per
        /// send.
        /// </summary>
        private System.Timers.Timer _sendTimer;
        /// <summary>
        /// Its OnStart/OnStop events drive InPollVoting; disposed and set to null in Dispose.
        /// </summary>
        private PollVoteTimer _pollVoteTimer;

        /// <summary>
        /// Staging buffer filled by the proto handlers and by local sends; PullMessage moves it
        /// into Messages on the dispatcher tick and clears it.
        /// </summary>
        protected List<ChatItem> ChatItemCacheList { get; set; } = new List<ChatItem>();
        /// <summary>
        /// Scratch list for one batch of replay history; it is built newest-first, reversed by
        /// InsertHistoryMessage, inserted at the front of Messages, then cleared.
        /// </summary>
        private List<ChatItem> _historyChatItemList = new List<ChatItem>();

        /// <summary>
        /// Items pulled since the last 5-second memory check; PullMessage adds to it and
        /// ReleaseUnnecessaryMemory resets it to zero.
        /// </summary>
        private int _messagesCountInInterval5000;
        private long _preGCTimeInMillisecond;
        
        /// <summary>
        /// True between OnSimulateRoomStarted and OnSimulateRoomStopped; while it is set,
        /// SetHistoryChatMessages ignores incoming chunks.
        /// </summary>
        private bool _onSimulated;

        /// <summary>
        /// History items inserted since the last simulate start; compared with
        /// _historyChatMessageCountLimit to cap history loading.
        /// </summary>
        private int _historyMessageCount;

        /// <summary>
        /// Chunk index where the replay resumed, and how many chunks back the next accepted history
        /// chunk lies; for example index 10 with offset 1 expects chunk 9 next.
        /// </summary>
        private int _userDataChunkIndex;
        private int _userDataChunkOffset;

        private readonly IChatMessageService _chatMessageService;
        private readonly IBanningAware _banningAware;

        /// <summary>
        /// Assigned only in the replay branch of the constructor; outside replay it stays at its
        /// default of zero.
        /// </summary>
        private readonly int _historyChatMessageCountLimit;

        internal IEpisodeService EpisodeService { get; set; }
        protected ITeamService TeamService { get; set; }
        protected IUserRoleService UserRoleService { get; set; }
        protected IUserInfoService UserInfoService { get; set; }

        protected bool IsReplay { get; set; }

        /// <summary>
        /// Set when the user's own item is cached; PullMessage clears it after scrolling to that
        /// item.
        /// </summary>
        protected bool IsContainMineMessage { get; set; }

        /// <summary>
        /// Cleared by RefreshSendTimer and set back to true by the timer's Elapsed handler two
        /// seconds later, on a thread-pool thread.
        /// </summary>
        public bool Sendable { get; set; } = true;

        /// <summary>
        /// Per-subclass filters: each handler asks the matching overload before adding an item to
        /// the cache.
        /// </summary>
        protected abstract bool NeedShowChatMessage(ISendMessageProto proto);
        protected abstract bool NeedShowChatMessage(IBanResultProto proto);
        protected abstract bool NeedShowChatMessage(IBanProto proto);
        protected abstract bool NeedShowChatMessage(IUnbanResultProto proto);
        protected abstract bool NeedShowChatMessage(IUnbanProto proto);
        protected abstract bool NeedShowChatMessage(AllBanProto proto);
        protected abstract bool NeedShowChatMessage(SystemMessageProto proto);
        protected abstract bool NeedBanChatArea(IBanProto proto);
        protected abstract bool NeedUnbanChatArea(IUnbanProto proto);
        protected abstract bool NeedHandlePollvoteProto(PollVoteProto proto);

        protected ChatSubViewModelBase(
            IChatMessageService chatMessageService,
            ITeamService teamService,
            IBanningAware banningAware,
            bool isReplay,
            int teamId = default(int))
        {
            // The service properties are resolved from the SimpleIoc default container; the
            // teamService argument is used only for the replay history limit below.
            EpisodeService = GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<IEpisodeService>();
            TeamService = GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<ITeamService>();
            UserRoleService = GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<IUserRoleService>();
            UserInfoService = GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<IUserInfoService>();

            IsReplay = isReplay;

            TeamId = teamId;
            _chatMessageService = chatMessageService;
            _banningAware = banningAware;
            _pollVoteTimer = new PollVoteTimer();
            // The poll vote timer's own events keep InPollVoting in step, and OnPollVoteProto
            // reads that flag to choose between Start and Reset.
            _pollVoteTimer.OnStart += () => { InPollVoting = true; };
            _pollVoteTimer.OnStop += () => { InPollVoting = false; };

            // Team labels need a team list and are never enabled in replay.
            CanShowTeamLabel = (TeamService.Teams != null && !IsReplay);

            // Enabled at creation and ticking on the dispatcher thread, so PullMessage runs on the
            // UI thread every 100 ms.
            MessageTimer = new DispatcherTimer
            {
                Interval = new TimeSpan(TimeSpan.TicksPerMillisecond * 100),
                IsEnabled = true
            };

            TimerCenter.AddElapsedHandler(Interval5000, ReleaseUnnecessaryMemory);
            MessageTimer.Tick += PullMessage;
            // Built from the current user's id and type, so UserInfoService.User must already be
            // set when a subclass is constructed.
            Messages = new ChatItemCollection(UserInfoService.User.Id, UserInfoService.User.UserType, TeamService.Teams, IsMentorTeamsChat, teamId);

            // In replay, styles are assumed supported and the latest version is fetched. The pane
            // is made visible, and history is capped at 400 items for a large episode with a team,
            // otherwise 100.
            if (IsReplay)
            {
                StyleSupported = true;
                StyleAgent.CompleteHandler = OnLatestStyleVersion;
                StyleAgent.DownloadLatestStyle();
                IsVisible = true;
                bool hasTeam = teamService?.Team != null;
                _historyChatMessageCountLimit = (EpisodeService.IsLarge && hasTeam) ? 400 : 100;
            }

            // The image sender exists only for mentors; Cleanup unhooks it, and
            // OnMentorEnterResult writes to it.
            if (IsMentor)
            {
                MentorSendImage = new MentorSendImageViewModel();
                MentorSendImage.SendImageMessageAction += SendImageMessage;
            }
        }

        /// <summary>
        /// Static, so shared by every chat view model. It is seeded from the upper 32 bits of the
        /// current UTC tick count and incremented once for each locally built item.
        /// </summary>
        private static int messageRequestId = (int)(DateTime.UtcNow.Ticks >> 32);

        /// <summary>
        /// Called from TimerCenter's timer; the work is marshalled to the UI thread so the counter
        /// is read and reset on the same thread where PullMessage increments it. For example, 120
        /// messages with the last collection 70 s ago triggers a collection; 120 messages at 30 s
        /// only resets the counter.
        /// </summary>
        private void ReleaseUnnecessaryMemory(object sender, System.Timers.ElapsedEventArgs args)
        {
            UIHelper.RunInUIThread(() =>
            {
                if (_messagesCountInInterval5000 > MaxMessageCountIn5Second
                    || (TimeManager.NowMillisecond - _preGCTimeInMillisecond > OneMinuteInMillisecond))
                {
                    GC.Collect();
                    _preGCTimeInMillisecond = TimeManager.NowMillisecond;
                }
                _messagesCountInInterval5000 = 0;
            });
        }

        public ChatItemCollection Messages { get; private set; }


        private PollVoteProto _pollVoteProto;
        public PollVoteProto PollVoteProto
        {
            get
            {
                return _pollVoteProto;
            }
            set
            {
                Set(() => PollVoteProto, ref _pollVoteProto, value);
            }
        }

        private bool _inPollVoting;
        public bool InPollVoting
        {
            get
            {
                return _inPollVoting;
            }
            set
            {
                Set(() => InPollVoting, ref _inPollVoting, value);
            }
        }

        private string _chatMessage;
        public string ChatMessage
        {
            get
            {
                return _chatMessage;
            }
            set
            {
                Set(() => ChatMessage, ref _chatMessage, value);
            }
        }


        private int _studentCountOnline;
        public int StudentCountOnline
        {
            get
            {
                return _studentCountOnline;
            }
            set
            {
                Set(() => StudentCountOnline, ref _studentCountOnline, value);
            }
        }

        private bool _isBaned;
        public bool IsBaned
        {
            get
            {
                return _isBaned;
            }
            set
            {
                // Banning a student also empties the input box before the change is raised;
                // assistants and mentors keep their text.
                if (value && !IsAssistOrMentor)
                {
                    CleanChatMessage();
                }
                Set(() => IsBaned, ref _isBaned, value);
            }
        }

        /// <summary>
        /// Set from outside this class; it decides whether ResumeIfNeeded resets the view and
        /// whether a hidden pane shows the scroll hint.
        /// </summary>
        public bool MessageMoreThanOnePage { get; set; }

        private int _totalMessageCount;
        public int TotalMessageCount
        {
            get
            {
                return _totalMessageCount;
            }
            set
            {
                Set(() => TotalMessageCount, ref _totalMessageCount, value);
            }
        }

        private int _lastVisibleMessageIndex;
        public int LastVisibleMessageIndex
        {
            get
            {
                return _lastVisibleMessageIndex;
            }
            set
            {
                Set(() => LastVisibleMessageIndex, ref _lastVisibleMessageIndex, value);
            }
        }

        private RelayCommand<object> _showLastItemCommand;
        public RelayCommand<object> ShowLastItemCommand
        {
            get
            {
                return _showLastItemCommand
                       ?? (_showLastItemCommand = new RelayCommand<object>(ShowLastItem));
            }
        }

        private bool _hasNewMessageToScroll;
        public bool HasNewMessageToScroll
        {
            get
            {
                return _hasNewMessageToScroll;
            }
            set
            {
                Set(() => HasNewMessageToScroll, ref _hasNewMessageToScroll, value);
            }
        }

        private bool _hasNewMessage;
        public bool HasNewMessage
        {
            get
            {
                return _hasNewMessage;
            }
            set
            {
                Set(() => HasNewMessage, ref _hasNewMessage, value);
            }
        }

        private bool _isChatListViewInBottom = true;
        public bool IsChatListViewInBottom
        {
            get
            {
                return _isChatListViewInBottom;
            }
            set
            {
                Set(() => IsChatListViewInBottom, ref _isChatListViewInBottom, value);
            }
        }

        private int _styleVersion;
        public int StyleVersion
        {
            get
            {
                return _styleVersion;
            }
            set
            {
                Set(() => StyleVersion, ref _styleVersion, value);
            }
        }

        private int _userStyleType;
        public int UserStyleType
        {
            get
            {
                return _userStyleType;
            }
            set
            {
                Set(() => UserStyleType, ref _userStyleType, value);
            }
        }

        /// <summary>
        /// Computed from IsChatFilterButtonChecked and has no setter of its own.
        /// </summary>
        public string ChatFilterButtonHint
        {
            get
            {
                if (!IsChatFilterButtonChecked)
                {
                    return ChatSeeMentor;
                }
                return ChatSeeAll;
            }
        }

        private bool _isChatFilterButtonChecked;

        public bool IsChatFilterButtonChecked
        {
            get
            {
                return _isChatFilterButtonChecked;
            }
            set
            {
                Set(() => IsChatFilterButtonChecked, ref _isChatFilterButtonChecked, value);
                // The hint has no backing field, so its change must be raised by hand whenever the
                // checked state is assigned.
                RaisePropertyChanged("ChatFilterButtonHint");
            }
        }

        private RelayCommand _chatFilterCommand;

        public RelayCommand ChatFilterCommand
        {
            get
            {
                return _chatFilterCommand ?? (_chatFilterCommand = new RelayCommand(OnChatFilter));
            }
        }

        private bool _isVisible;
        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }
            set
            {
                Set(() => IsVisible, ref _isVisible, value);
            }
        }

        private bool _noMoreHistoryMessages;
        public bool NoMoreHistoryMessages
        {
            get
            {
                return _noMoreHistoryMessages;
            }
            set
            {
                Set(() => NoMoreHistoryMessages, ref _noMoreHistoryMessages, value);
            }
        }

        /// <summary>
        /// Invoked after history is inserted at the front, but only when InsertChatItemsAtFront
        /// reports true.
        /// </summary>
        public WeakAction HistoryMessageCompleteHandler { get; set; }

        private bool _canShowTeamLabel;
        public bool CanShowTeamLabel
        {
            get { return _canShowTeamLabel; }
            set { Set(() => CanShowTeamLabel, ref _canShowTeamLabel, value); }
        }

        public void HideTeamLabel()
        {
            SelectedTeam = null;
        }

        /// <summary>
        /// An index outside the team list, or a missing list, leaves SelectedTeam unchanged.
        /// </summary>
        public void ShowTeamLabelWithIndex(int index)
        {
            if (TeamService?.Teams == null || index < 0 || index >= TeamService.Teams.Count)
            {
                return;
            }
            SelectedTeam = TeamService.Teams[index];
        }

        public void ShowTeamLabelWithTeamId(int id)
        {
            if (TeamService?.Teams == null || id < 0)
            {
                return;
            }
            // Find returns null when no team has this id, which clears the label; negative ids are
            // ignored before the lookup.
            SelectedTeam = TeamService.Teams.Find((t) => t.TeamId == id);
        }

        private TeamVo _selectedTeam;
        public TeamVo SelectedTeam
        {
            get { return _selectedTeam; }
            set { Set(() => SelectedTeam, ref _selectedTeam, value); }
        }

        public bool IsMentorTeamsChat
        {
            get
            {
                // True only for the MentorLargeTeamsChatSubViewModel subclass; passed into
                // Messages at construction.
                return (this is MentorLargeTeamsChatSubViewModel);
            }
        }

        public int TeamId { get; private set; }

        public bool IsAssistOrMentor
        {
            get
            {
                return (UserRoleService.IsAssist || UserRoleService.IsMentor);
            }
        }

        public bool IsMentor { get { return UserRoleService.IsMentor; } }

        public bool StyleSupported { get; set; }

        public MentorSendImageViewModel MentorSendImage { get; set; }

        private DispatcherTimer MessageTimer { get; }

        private UserType UserType { get { return UserRoleService.UserRole; } }

        public void StopPollvoteTimer()
        {
            _pollVoteTimer.Stop();
        }

        public void PausePollvoteTimer()
        {
            _pollVoteTimer.Pause();
        }

        public void ResumePollvoteTimer()
        {
            _pollVoteTimer.Resume();
        }

        public void CleanChatMessage()
        {
            // MvvmLight's Set raises nothing when the value is already empty, so the change is
            // raised again explicitly to make the bound text box refresh.
            ChatMessage = String.Empty;
            RaisePropertyChanged(nameof(ChatMessage));
        }

        /// <summary>
        /// Null or empty text is ignored. The item is stamped with the current team, shown through
        /// the cache first, then passed to the service, and the input box is cleared afterwards.
        /// </summary>
        public void SendChatMessage(String message)
        {
            if (String.IsNullOrEmpty(message))
            {
                return;
            }
            ChatItem chatItem = BuildChatItem(message, TeamService.Team);
            SendChatMessageToScreen(chatItem);
            _chatMessageService?.SendChatMessage(chatItem);
            ChatMessage = String.Empty;
        }

        /// <summary>
        /// 发送图片聊天消息
        /// </summary>
        private void SendImageMessage(object sender, SendImageMessageEventArgs e)
        {
            // Image items carry the resource id and pixel size from the mentor sender and follow
            // the same cache-then-service order as text.
            string imageId = e.ImageId;
            Size imageSize = e.ImageSize;
            ChatItem chatItem = BuildChatItem(imageId, imageSize);
            SendChatMessageToScreen(chatItem);
            _chatMessageService?.SendImageMessage(chatItem);
        }

        /// <summary>
        /// The item appears only on the next PullMessage tick; the flag makes that batch scroll to
        /// the user's own message.
        /// </summary>
        public void SendChatMessageToScreen(ChatItem chatItem)
        {
            ChatItemCacheList.Add(chatItem);
            IsContainMineMessage = true;
        }

        public void RefreshSendTimer()
        {
            // Blocks sending for two seconds; calling it again restarts the cooldown.
            Sendable = false;
            StartSendTimer();
        }

        /// <summary>
        /// Drops both pending and displayed items and restores the scrolled-to-bottom state so new
        /// items are added straight into the collection.
        /// </summary>
        public void ClearChatMessage()
        {
            ChatItemCacheList.Clear();
            Messages.ClearAllMessage();
            IsChatListViewInBottom = true;
            HasNewMessageToScroll = false;
            HasNewMessage = false;
            Messages.CanAddToCollection = true;
        }

        /// <summary>
        /// Allows adding again when no scroll is pending. If the list fits on one page, it resets
        /// the view to the bottom and returns true; otherwise it returns false and leaves the
        /// scroll state unchanged.
        /// </summary>
        public virtual bool ResumeIfNeeded()
        {
            if (!HasNewMessageToScroll)
            {
                Messages.CanAddToCollection = true;
            }

            if (!MessageMoreThanOnePage)
            {
                Messages.FireResetNotify();
                HasNewMessageToScroll = false;
                IsChatListViewInBottom = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Marks the start of a replay seek: history counting restarts and chunks arriving before
        /// OnSimulateRoomStopped are ignored.
        /// </summary>
        public void OnSimulateRoomStarted()
        {
            _onSimulated = true;
            _historyMessageCount = 0;
            NoMoreHistoryMessages = false;
        }

        /// <summary>
        /// Reverses the caller's list in place, then keeps the newest messages up to the limit. For
        /// example, with a limit of 100 and 150 messages, the last 100 are kept and
        /// InsertHistoryMessage restores them to chronological order.
        /// </summary>
        public void OnSimulateRoomStopped(int userDataChunkIndex, List<ISendMessageProto> messages)
        {
            ClearChatMessage();
            _historyChatItemList.Clear();

            messages.Reverse();
            foreach (var msg in messages)
            {
                if (IsHistoryMessageEnough(_historyChatItemList.Count))
                {
                    break;
                }
                OnAddHistoryMessage(msg);
            }
            InsertHistoryMessage();

            // Offset 1 means the next accepted history chunk is the one just before
            // userDataChunkIndex.
            _userDataChunkIndex = userDataChunkIndex;
            _userDataChunkOffset = 1;
            _onSimulated = false;
        }

        /// <summary>
        /// Accepts only the chunk exactly _userDataChunkOffset behind the resume index. Starting at
        /// index 10, chunk 9 is read and the offset becomes 2, then chunk 8 and offset 3, after
        /// which no chunk matches.
        /// </summary>
        public void SetHistoryChatMessages(ReplayUserDataChunk chunk)
        {
            if (!IsPrevUserDataChunk(chunk.Index) || _onSimulated)
            {
                return;
            }
            _historyChatItemList.Clear();

            // Packets are walked newest-first so that the limit cuts off the oldest ones.
            foreach (var packet in Enumerable.Reverse(chunk.Packets))
            {
                if (IsHistoryMessageEnough(_historyChatItemList.Count))
                {
                    break;
                }

                // Only large and small send-message packets become history; every other packet
                // type in the chunk is skipped.
                var protoTuple = packet.ParseByteToProto();
                // student talk or mentor talk
                if (protoTuple?.TypeValue == CommandType.LargeSendMessage
                    || protoTuple?.TypeValue == CommandType.SmallSendMessage)
                {
                    OnAddHistoryMessage((ISendMessageProto)protoTuple?.Proto);
                }
            }

            InsertHistoryMessage();

            // Advanced even when the chunk yielded no chat items, so an empty chunk still counts
            // toward the two-chunk limit.
            _userDataChunkOffset++;
        }

        /// <summary>
        /// For example, 80 already inserted plus 20 pending against a limit of 100 returns true.
        /// </summary>
        public bool IsHistoryMessageEnough(int addCount = 0)
        {
            return _historyMessageCount + addCount >= _historyChatMessageCountLimit;
        }

        /// <summary>
        /// Replay only. History ends when the count limit is reached, more than two chunks have
        /// been read, or the next chunk index would be negative; resuming at chunk 1 ends it after
        /// one chunk, because 1 - 2 &lt; 0.
        /// </summary>
        public void CheckNoMoreHistoryMessages()
        {
            if (!IsReplay)
            {
                return;
            }

            if (IsHistoryMessageEnough() || _userDataChunkOffset > HistoryChunkCountLimit
                || (_userDataChunkIndex - _userDataChunkOffset < 0))
            {
                NoMoreHistoryMessages = true;
            }
        }

        private void OnStudentEnterResult(StudentEnterResultProto proto)
        {
            // The student-specific config's base config is used when present; otherwise the plain
            // room config is used.
            OnRoomConfig(proto.StudentRoomConfig?.BaseConfig ?? proto.RoomConfig);
            OnUserStyleState(proto.UserStyleState);
        }

        private void OnMentorEnterResult(MentorEnterResultProto proto)
        {
            // Team info is applied before the room config, so OnTeamInfo overrides see every team
            // first.
            foreach (TeamInfoProto teamInfo in proto.TeamInfo)
            {
                OnTeamInfo(teamInfo);
            }
            OnMentorRoomConfig(proto.MentorRoomConfig);
            OnRoomConfig(proto.MentorRoomConfig?.BaseConfig ?? proto.RoomConfig);
        }

        private void OnMentorRoomConfig(MentorRoomConfigProto proto)
        {
            // A missing mentor config turns image sending off.
            MentorSendImage.OpenSendImage = proto?.OpenSendImage == true;
        }

        private void OnRoomConfig(RoomConfigProto proto)
        {
            OnStyleConfig(proto.StyleConfig);
        }

        /// <summary>
        /// Only live students with style support and a state message get a style type; an unset
        /// StyleType falls back to 0.
        /// </summary>
        private void OnUserStyleState(UserStyleStateProto proto)
        {
            if (IsReplay)
            {
                return;
            }

            if (IsMentor)
            {
                return;
            }

            if (proto == null)
            {
                return;
            }

            if (!StyleSupported)
            {
                return;
            }

            UserStyleType = proto.StyleTypeSpecified ? proto.StyleType : 0;
        }


        /// <summary>
        /// In replay, style support is fixed by the constructor; live, it follows the room config's
        /// Open flag, and when open the version is stored and downloaded.
        /// </summary>
        private void OnStyleConfig(StyleConfigProto proto)
        {
            if (IsReplay)
            {
                return;
            }

            if (proto == null)
            {
                return;
            }

            StyleSupported = (proto.OpenSpecified && proto.Open);

            if (StyleSupported)
            {
                StyleVersion = proto.Version;
                CheckStyleReady(proto.Version);
            }
        }

        private void CheckStyleReady(int version)
        {
            StyleAgent.DownloadStyle(version);
        }

        private void StartSendTimer()
        {
            // The previous timer is disposed, so only the latest send's cooldown can re-enable
            // sending.
            _sendTimer?.Dispose();
            _sendTimer = new System.Timers.Timer(Interval2000);
            _sendTimer.Elapsed += UpdateSendable;
            _sendTimer.AutoReset = false;
            _sendTimer.Start();
        }

        private void UpdateSendable(object sender, EventArgs e)
        {
            Sendable = true;
        }

        /// <summary>
        /// Null or filtered messages are dropped; the rest are converted by the overridable
        /// BuildChatItem.
        /// </summary>
        private void OnAddMessage(ISendMessageProto proto)
        {
            if (proto == null)
            {
                return;
            }

            if (!NeedShowChatMessage(proto))
            {
                return;
            }

            ChatItemCacheList.Add(BuildChatItem(proto));
        }

        private void OnBanResult(IBanResultProto proto)
        {
            // Only results whose Result is zero produce an item; the nickname shown comes from the
            // banning helper's current target.
            if (proto == null || proto.Result != 0)
            {
                return;
            }

            if (!NeedShowChatMessage(proto))
            {
                return;
            }

            var nickname = _banningAware?.CurrentOperatingUserNickname;
            var chatItem = proto.ToChatItem(nickname, (int)UserType);
            ChatItemCacheList.Add(chatItem);
        }

        private void OnBan(IBanProto proto)
        {
            if (proto == null)
            {
                return;
            }

            // Whether the input area is locked is decided separately from whether the notice is
            // shown, so a hidden ban can still lock it.
            if (NeedBanChatArea(proto))
            {
                IsBaned = true;
            }

            if (!NeedShowChatMessage(proto))
            {
                return;
            }

            ChatItemCacheList.Add(proto.ToChatItem());
        }

        private void OnUnBanResult(IUnbanResultProto proto)
        {
            if (proto == null || proto.Result != 0)
            {
                return;
            }

            // An unban result for the current user re-enables the input and adds no chat item.
            if (proto.UserId == UserInfoService.User.Id)
            {
                IsBaned = false;
                return;
            }

            if (!NeedShowChatMessage(proto))
            {
                return;
            }

            var nickname = _banningAware?.CurrentOperatingUserNickname;
            ChatItemCacheList.Add(proto.ToChatItem(nickname, (int)UserType));
        }

        private void OnUnBan(IUnbanProto proto)
        {
            if (proto == null)
            {
                return;
            }

            // As in OnBan, unlocking the input does not depend on whether the notice is displayed.
            if (NeedUnbanChatArea(proto))
            {
                IsBaned = false;
            }

            if (!NeedShowChatMessage(proto))
            {
                return;
            }

            ChatItemCacheList.Add(proto.ToChatItem());
        }

        private void OnAllBan(AllBanProto proto)
        {
            if (!NeedShowChatMessage(proto))
            {
                return;
            }

            // The all-ban notice is cached, and a student's unsent text is discarded.
            ChatItemCacheList.Add(BuildChatItem(proto));

            // clean the chat panel
            if (!IsAssistOrMentor)
            {
                CleanChatMessage();
            }
        }

        private void OnSingleQuestionState(ISingleQuestionQuizStateProto proto)
        {
            if (proto == null)
            {
                return;
            }
            var status = proto.CommonEnglishQuizStatus;
            // A single-question quiz that stops or ends discards whatever the user had typed.
            if (status == CommonEnglishQuizStatus.Stopped ||
                status == CommonEnglishQuizStatus.Ended)
            {
                CleanChatMessage();
            }
        }

        /// <summary>
        /// Logs a click only when the filter is turned on, applies it to Messages, then resets and
        /// scrolls the list so the filtered view is redrawn.
        /// </summary>
        private void OnChatFilter()
        {
            if (IsChatFilterButtonChecked)
            {
                FrogHelper.AddFrogItem(LiveFrogHelper.CurrentFrogEnv(null).Click("onlyTeacher"), 0, null);
            }
            Messages.ShouldIgnoreOtherStudents = IsChatFilterButtonChecked;
            ShowLastItemIfNeeded(true);
        }

        public void ToggleChatFilter()
        {
            IsChatFilterButtonChecked = !IsChatFilterButtonChecked;
            OnChatFilter();
        }

        /// <summary>
        /// Turns the filter off without logging or scrolling.
        /// </summary>
        public void ResetChatFilter()
        {
            IsChatFilterButtonChecked = false;
            Messages.ShouldIgnoreOtherStudents = IsChatFilterButtonChecked;
        }

        /// <summary>
        /// Used once: the replay style download callback stores the version and detaches itself.
        /// </summary>
        private void OnLatestStyleVersion(int version)
        {
            StyleVersion = version;
            StyleAgent.CompleteHandler = null;
        }

        /// <summary>
        /// Accepted polls replace the shown proto; a poll already in progress restarts its timer
        /// through Reset instead of Start.
        /// </summary>
        private void OnPollVoteProto(PollVoteProto proto)
        {
            if (!NeedHandlePollvoteProto(proto))
            {
                return;
            }

            PollVoteProto = proto;
            if (!InPollVoting)
            {
                _pollVoteTimer.Start();
            }
            else
            {
                _pollVoteTimer.Reset();
            }
        }

        private void OnAddHistoryMessage(ISendMessageProto proto)
        {
            if (proto == null)
            {
                return;
            }

            if (!NeedShowChatMessage(proto))
            {
                return;
            }

            _historyChatItemList.Add(BuildChatItem(proto));
        }

        private bool IsPrevUserDataChunk(int chunkIndex)
        {
            return chunkIndex == _userDataChunkIndex - _userDataChunkOffset && _userDataChunkOffset <= HistoryChunkCountLimit;
        }

        /// <summary>
        /// Reverses the newest-first list into chronological order before inserting at the front.
        /// The count grows whether or not the insert reported true.
        /// </summary>
        private void InsertHistoryMessage()
        {
            if (_historyChatItemList.Count == 0)
            {
                return;
            }

            _historyChatItemList.Reverse();
            if (Messages.InsertChatItemsAtFront(_historyChatItemList))
            {
                HistoryMessageCompleteHandler?.Execute();
            }
            _historyMessageCount += _historyChatItemList.Count;
            _historyChatItemList.Clear();
        }

        /// <summary>
        /// Each command type is cast to the proto type it is expected to carry; command types not
        /// listed are ignored.
        /// </summary>
        public void OnProtoMessage(ProtoMessage message)
        {
            var proto = message.ProtoTuple.Proto;
            switch (message.CommandType)
            {
                case CommandType.LargeStudentEnterResult:
                    OnStudentEnterResult((StudentEnterResultProto)proto);
                    break;
                case CommandType.LargeMentorEnterResult:
                    OnMentorEnterResult((MentorEnterResultProto)proto);
                    break;
                case CommandType.LargeUserStyleState:
                    OnUserStyleState((UserStyleStateProto)proto);
                    break;
                case CommandType.LargeSendMessage:
                case CommandType.SmallSendMessage:
                    OnAddMessage((ISendMessageProto)proto);
                    break;
                case CommandType.LargeBan:
                case CommandType.SmallBan:
                    OnBan((IBanProto)proto);
                    break;
                case CommandType.LargeBanResult:
                case CommandType.SmallBanResult:
                    OnBanResult((IBanResultProto)proto);
                    break;
                case CommandType.LargeUnBan:
                case CommandType.SmallUnban:
                    OnUnBan((IUnbanProto)proto);
                    break;
                case CommandType.LargeUnBanResult:
                case CommandType.SmallUnbanResult:
                    OnUnBanResult((IUnbanResultProto)proto);
                    break;
                case CommandType.LargeAllBan:
                    OnAllBan((AllBanProto)proto);
                    break;
                case CommandType.LargeTeamInfo:
                    OnTeamInfo((TeamInfoProto)proto);
                    break;
                case CommandType.LargeMemberShip:
                case CommandType.SmallMembership:
                    OnMemberShip((IMembershipProto)proto);
                    break;
                case CommandType.LargeSingleQuestionQuizStateProto:
                case CommandType.SmallSingleQuestionQuizState:
                    OnSingleQuestionState((ISingleQuestionQuizStateProto)proto);
                    break;
                case CommandType.SystemMessage:
                    OnSystemMessage((SystemMessageProto)proto);
                    break;
                case CommandType.LargePollVoteProto:
                    OnPollVoteProto((PollVoteProto)proto);
                    break;
            }
        }

        public override void Cleanup()
        {
            // Stops pulling first so no tick runs while the cache and list are being cleared.
            MessageTimer?.Stop();

            // The clear is queued on a task instead of run inline.
            Task.Factory.StartNew(ClearChatMessage);

            TimerCenter.RemoveElapsedHandler(Interval5000, ReleaseUnnecessaryMemory);

            if (IsMentor)
            {
                MentorSendImage.SendImageMessageAction -= SendImageMessage;
                MentorSendImage.Cleanup();
            }
        }

        public override void Reset()
        {
            // Clearing the ban first goes through the IsBaned setter before the base reset runs.
            IsBaned = false;
            base.Reset();
        }

        /// <summary>
        /// A pause stops the poll vote timer outright rather than pausing it, and playback start
        /// resumes it; other replay events are ignored here.
        /// </summary>
        public void OnReplayMessage(ReplayPlayerMessage message)
        {
            switch (message.MessageType)
            {
                case ReplayPlayerMessageType.SeekStarted:
                    OnSeekStarted();
                    break;
                case ReplayPlayerMessageType.Paused:
                    StopPollvoteTimer();
                    break;
                case ReplayPlayerMessageType.Started:
                    ResumePollvoteTimer();
                    break;
            }
        }

        /// <summary>
        /// A seek restarts history tracking, empties the chat and stops any poll countdown; history
        /// is rebuilt later by OnSimulateRoomStopped.
        /// </summary>
        private void OnSeekStarted()
        {
            OnSimulateRoomStarted();
            ClearChatMessage();
            StopPollvoteTimer();
        }

        protected virtual void OnTeamInfo(TeamInfoProto proto)
        {
        }

        /// <summary>
        /// Base behaviour only records the online count; subclasses may override it.
        /// </summary>
        protected virtual void OnMemberShip(IMembershipProto proto)
        {
            StudentCountOnline = proto.UserCount;
        }

        /// <summary>
        /// MessageId is -1 for locally built items, and RequestId takes the next value of the
        /// shared static counter. The team is set only when one is passed in.
        /// </summary>
        protected virtual ChatItem BuildChatItem(String message,TeamVo team = null)
        {
            ChatItem chatItem = new ChatItem
            {
                UserRole = (int)UserType,
                Nickname = UserInfoService.User.Nickname.FormatUserName(UserInfoService.User.Id.ToString()),
                Content = message,
                UserId = UserInfoService.User.Id,
                MessageId = -1,
                RequestId = messageRequestId++,
                IsBaned = false,
                IsBanInfo = false,
                StyleType = UserStyleType,
            };
            if (team != null)
            {
                chatItem.TeamId = team.TeamId;
            }
            return chatItem;
        }

        /// <summary>
        /// Image items use this view model's TeamId rather than TeamService.Team, and their size is
        /// truncated to whole pixels.
        /// </summary>
        protected virtual ChatItem BuildChatItem(String imageId, Size size)
        {
            ChatItem chatItem = new ChatItem
            {
                UserRole = (int)UserType,
                Nickname = UserInfoService.User.Nickname.FormatUserName(UserInfoService.User.Id.ToString()),
                Content = string.Empty,
                UserId = UserInfoService.User.Id,
                MessageId = -1,
                RequestId = messageRequestId++,
                IsBaned = false,
                IsBanInfo = false,
                TeamId = TeamId,
                RichMessageType = (int)RichMessageType.Image,
                ImageResourceId = imageId,
                ImageWidth = (int)size.Width,
                ImageHeight = (int)size.Height
            };
            return chatItem;
        }

        protected virtual void OnSystemMessage(SystemMessageProto proto)
        {
            if (!NeedShowChatMessage(proto))
            {
                return;
            }

            // System notices have no sender; the proto's hash code serves as the message id.
            ChatItemCacheList.Add(new ChatItem
            {
                MessageId = proto.GetHashCode(),
                Content = proto.Message,
                UserRole = (int)UserType.System,
                TeamId = proto.TeamId
            });
        }

        protected virtual void PullMessage(object sender, EventArgs e)
        {
            if (ChatItemCacheList.Count <= 0)
            {
                return;
            }

            // Counts toward the 5-second memory threshold before the cache is emptied.
            _messagesCountInInterval5000 += ChatItemCacheList.Count;

            Messages.AddRange(ChatItemCacheList);

            // Must run before the Clear below, because it inspects ChatItemCacheList.
            bool shouldIgnoreMessages = ShouldIgnoreMessages();
            ChatItemCacheList.Clear();

            // A batch containing the user's own item always scrolls to that user, resetting the
            // view first when the list is visible but not at its data end.
            if (IsContainMineMessage)
            {
                // fix the bug that message with image cannot scroll to bottom correctly.
                if (!Messages.GetReachDataBaseEnd() && IsVisible)
                {
                    Messages.FireResetNotify();
                }
                SendScrollMessage(UserInfoService.User.Id);
                IsContainMineMessage = false;
            }
            else if (!shouldIgnoreMessages)
            {
                SendScrollMessage();
            }
        }

        /// <summary>
        /// Returns true only when the mentor-only filter is on and every cached item comes from
        /// another student; any teacher, assistant, system or own item returns false.
        /// </summary>
        protected bool ShouldIgnoreMessages()
        {
            if (!Messages.ShouldIgnoreOtherStudents)
            {
                return false;
            }

            //only teacher and assistant will be visible
            foreach (var chatItem in ChatItemCacheList)
            {
                if (chatItem.UserRole != (int)UserType.Student || chatItem.UserId == UserInfoService.User.Id)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Scroll requests go out over the default Messenger with the team id; -1 means no
        /// particular user. When the pane is hidden, it records a pending scroll and a new-message
        /// badge, except on a selected mentor teams tab.
        /// </summary>
        protected void SendScrollMessage(int userId = -1)
        {
            Messenger.Default.Send(new ScrollMessage { UserId = userId, TeamId = TeamId });

            if (!IsVisible)
            {
                HasNewMessageToScroll = MessageMoreThanOnePage;
                if ((this as MentorLargeTeamChatSubViewModel)?.IsMentorTeamsTabSelected != true)
                {
                    HasNewMessage = true;
                }
            }
        }

        /// <summary>
        /// Default conversion relies on the proto's own ToChatItem extension.
        /// </summary>
        protected virtual ChatItem BuildChatItem(ISendMessageProto proto) { return proto.ToChatItem(); }
        protected virtual ChatItem BuildChatItem(AllBanProto proto)
        {
            // All-ban notices record the source user and whether the ban was switched on or off.
            return new ChatItem
            {
                UserId = proto.SrcUser.UserId,
                Nickname = proto.SrcUser.Nickname,
                IsBanInfo = true,
                IsAllBanInfo = true,
                IsAllBan = proto.AllBan
            };
        }

        /// <summary>
        /// The base version always resets and scrolls to the user's own latest item and ignores
        /// force.
        /// </summary>
        public virtual void ShowLastItemIfNeeded(bool force = false)
        {
            Messages.FireResetNotify();
            HasNewMessageToScroll = false;
            IsChatListViewInBottom = true;
            SendScrollMessage(UserInfoService.User.Id);
        }

        public virtual void ShowLastItem(object sender)
        {
            ShowLastItemIfNeeded(force: true);
        }

        protected bool FromTeacher(int type)
        {
            return type == (int)UserType.Teacher;
        }

        protected bool BelongsToMe(int userId)
        {
            return UserInfoService.User.Id == userId;
        }

        /// <summary>
        /// True when the user has no team, when the ids match, or for team id -1.
        /// </summary>
        protected bool BelongsToSelectedTeam(int teamId)
        {
            return TeamService.Team == null || TeamService.Team.TeamId == teamId || teamId == -1;
        }

        /// <summary>
        /// Standard dispose pattern: managed timers are released only when called from Dispose, and
        /// finalization is suppressed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }
            _sendTimer?.Dispose();
            _sendTimer = null;

            _pollVoteTimer.Dispose();
            _pollVoteTimer = null;
        }
    }
}
