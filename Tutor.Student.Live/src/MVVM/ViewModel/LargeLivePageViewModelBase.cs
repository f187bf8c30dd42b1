/*
 * Runs the view model for a large live class page. The constructor reads the episode, team, role
 * and user services. It builds sub view models, choosing them by role and by whether the user has
 * a team, and registers them in SubViewModels. Last, it creates an enter-room agent wired to a
 * command dispatcher, which starts only when StartRequestServerContent is called. Incoming proto
 * messages pass through OnPreProtoMessage. That method drops the server's echo of this user's own
 * chat messages and ban messages for other teams, then forwards the rest to NotifyProtoMessage.
 * SendChatMessage records request ids for that echo check. Cleanup destroys the engine and Dispose
 * releases the current chat.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CefSharp;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Foundation.Service;
using Tutor.Foundation.Thread;
using Tutor.Logic.Agent;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Logic.Model;
using Tutor.Logic.RealTimeLog;
using Tutor.Logic.ViewModel;
using Tutor.Student.Agent;
using Tutor.Student.Const;
using Tutor.Student.Model;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.SubViewModel;
using Tutor.Student.MVVM.View;
using Tutor.Logic.Storage;
using Tutor.Student.MVVM.SubViewModel.ChatSubViewModel;

namespace Tutor.Student.MVVM.ViewModel
{
    public class LargeLivePageViewModelBase : TutorRoomPageViewModel<LargeRoomPageModel>, ILivePageViewModel, IRoomPageViewModelBase, ILiveQuizAware, IChatMessageService, IDisposable
    {
        /// <summary>
        /// The agent is created at the end of the preferred constructor and is started only by
        /// StartRequestServerContent.
        /// </summary>
        private readonly LiveEnterRoomAgent _liveEnterRoomAgent;

        protected StudentFrog.FrogBase FrogEnv { get; }

        public bool UserInSpiringOn { get; set; }

        /// <summary>
        /// 战队信息
        /// </summary>
        public List<TeamVo> Teams { get; } = new List<TeamVo>();

        private bool _rankButtonPressed;
        public bool RankButtonPressed
        {
            get { return _rankButtonPressed; }
            set { Set(() => RankButtonPressed, ref _rankButtonPressed, value); }
        }

        /// <summary>
        /// The list starts empty. For an assistant it receives the single assist chat; for a mentor
        /// the constructor replaces it with MentorChat.TeamList.
        /// </summary>
        private ObservableCollection<ChatSubViewModelBase> _teamList = new ObservableCollection<ChatSubViewModelBase>();

        /// <summary>
        /// 本人发给服务器的消息的requestId
        /// </summary>
        private readonly List<int> _myMessageRequestIds = new List<int>();

        [PreferredConstructor]
        public LargeLivePageViewModelBase(IEpisodeService episodeService, ITeamService teamService,
                                          IUserRoleService userRoleService, IUserInfoService userInfoService,
                                          IMessageBoxService messageBoxService, ILessonLivePage page)
            : base(new LargeRoomPageModel())
        {
            var episodeDetail = episodeService.EpisodeDetail;
            var team = teamService.Team;
            // Teams stays empty when the service returns null. An empty list makes
            // IsTeamIdBelongsToMe accept every team id.
            if (teamService.Teams != null)
                Teams.AddRange(teamService.Teams);
            UserId = userInfoService.User.Id;
            UserType = episodeService.EpisodeDetail.RoomKey?.UserType ?? default(UserType);
            IsAssistOrMentor = userRoleService.IsAssist || userRoleService.IsMentor;
            IsMentor = userRoleService.IsMentor;
            IsAdmin = userRoleService.IsAdmin;
            // Having a team sets WithMentor, which later gates the team ranking and sign-in sub
            // view models.
            WithMentor = team != null;
            TeamName = team?.Name ?? string.Empty;//战队名称，学生班没有

            // Stored chat is dropped each time the page view model is built, so history from
            // earlier sessions is not shown.
            StorageHelper.Chat.DropDb();//清除聊天记录

            FrogEnv = LiveFrogHelper.CurrentFrogEnv(episodeDetail);
            Assist = new LargeAssistSubViewModel(episodeService, this);
            PdfContent = new PdfContentSubViewModel(episodeService, page);
            Canvas = new CanvasSubViewModel();
            Mic = new LargeMicSubViewModel();
            Video = new VideoSubViewModel();
            LessonStatus = new StatusSubViewModel(this);
            VideoDebugInfo = new VideoDebugInfoSubViewModel(episodeDetail.Teacher.Id);
            Backstage = new BackstageSubViewModel(episodeService);
            ReplayMark = new ReplayMarkSubViewModel(episodeService, LessonStatus, null, null);
            Speaking = new SpeakingSubViewModel(episodeService, messageBoxService, userRoleService, PdfContent, teamService.Team?.TeamId ?? 0);
            Ballot = new LargeBallotSubViewModel(episodeService, page, userRoleService);
            Recess = new LargeRecessSubViewModel(null, this);

            // These twelve sub view models are created for every role. The role switch and the
            // team check below append more.
            SubViewModels = new List<GaldaVanViewModelBase>
            {
                Assist,
                PdfContent,
                Canvas,
                Mic,
                Video,
                LessonStatus,
                VideoDebugInfo,
                Backstage,
                ReplayMark,
                Speaking,
                Ballot,
                Recess
            };

            // This choice uses userRoleService.UserRole. Roles other than these three get none of
            // these extras, and BanInfo stays null for students. BanInfo is later handed to the
            // assistant and mentor chat view models.
            switch (userRoleService.UserRole)
            {
                case UserType.Mentor:
                    BanInfo = new MentorAssistLargeBanSubViewModel(userInfoService, userRoleService, teamService);
                    MentorTool = new MentorLargeToolSubViewModel(this, teamService, page);
                    SubViewModels.Add(BanInfo);
                    SubViewModels.Add(MentorTool);
                    break;
                case UserType.Assistant:
                    BanInfo = new MentorAssistLargeBanSubViewModel(userInfoService, userRoleService, teamService);
                    SubViewModels.Add(BanInfo);
                    break;
                case UserType.Student:
                    AssistRank = new StudentLargeAssistRankSubViewModel();
                    Reward = new StudentLargeRewardSubViewModel(episodeService, teamService);
                    SubViewModels.Add(AssistRank);
                    SubViewModels.Add(Reward);
                    break;
            }

            // The team rankings exist only when a team exists. Mentors then get mentor sign-in,
            // and everyone else with a team gets student sign-in.
            if (WithMentor)
            {
                TeamQuizRank = new LargeTeamQuizRankSubViewModel(this, PdfContent);
                TeamFullAttendanceRank = new TeamFullAttendanceRankSubViewModel(this);
                TeamScoreRank = new LargeTeamScoreRankSubViewModel(this);
                TeamSpeakingStarRank = new LargeTeamSpeakingRankSubViewModel(this, episodeService, teamService, Assist);
                SubViewModels.Add(TeamQuizRank);
                SubViewModels.Add(TeamFullAttendanceRank);
                SubViewModels.Add(TeamScoreRank);
                SubViewModels.Add(TeamSpeakingStarRank);

                if (IsMentor)
                {
                    MentorSignIn = new MentorLargeSignInSubViewModel(this, episodeService);
                    SubViewModels.Add(MentorSignIn);
                }
                else
                {
                    StudentSignIn = new StudentSignInSubViewModel(this, userRoleService, episodeService);
                    SubViewModels.Add(StudentSignIn);
                }
            }

            // This switch reads the room key's user type rather than userRoleService.UserRole, so
            // the two role sources can lead to different choices.
            switch (episodeDetail.RoomKey.UserType)
            {
            case UserType.Assistant:
                var teamChat = new AssistLargeChatSubViewModel(this, teamService, BanInfo, false);
                TeamList.Add(teamChat);
                SubViewModels.Add(teamChat);
                Chat = teamChat;
                break;
            case UserType.Mentor:
                MentorChat = new MentorLargeChatSubViewModel(this, teamService, BanInfo);
                SubViewModels.Add(MentorChat);
                // Chat becomes the last mentor chat, or null when MentorChatVms is empty.
                Chat = MentorChat.MentorChatVms.LastOrDefault();
                TeamList = MentorChat.TeamList;
                break;
            default:
                Chat = new StudentChatSubViewModel(this, teamService, false);
                SubViewModels.Add(Chat);
                break;
            }

            // Every engine message passes through OnPreProtoMessage first. Errors and engine or
            // media player notifications go to the base class handlers.
            var engineDispatcher = new LargeCommandDispatcher(OnPreProtoMessage, NotifyError, NotifyEngineMessage, NotifyMediaPlayerEngineMessage);
            _liveEnterRoomAgent = new LiveEnterRoomAgent(episodeDetail, engineDispatcher, UserId, team)
            {
                ErrorHandler = OnEnterRoomAgent
            };

            // The agent is added to the base class cleanup list so it is handled along with the
            // page's cleanup.
            AddToCleanupList(_liveEnterRoomAgent);
        }



        [Obsolete("Design only", true)]
        public LargeLivePageViewModelBase() : base(new LargeRoomPageModel())
        {
        }

        /// <summary>
        /// API errors from the agent are broadcast through MVVM Light's default Messenger to any
        /// recipient registered for ApiErrorMessage.
        /// </summary>
        void OnEnterRoomAgent(ApiErrorMessage msg)
        {
            Messenger.Default.Send(msg);
        }

        public void StartRequestServerContent()
        {
            // The agent is set by the preferred constructor, so it is null only after the
            // design-time constructor.
            _liveEnterRoomAgent?.StartAgent();
        }

        #region Proto相关

        /// <summary>
        /// isContinue starts true, so every command type except the two below is forwarded
        /// unchanged.
        /// </summary>
        private void OnPreProtoMessage(ProtoMessage message)
        {
            var proto = message.ProtoTuple.Proto;
            var isContinue = true;
            switch (message.CommandType)
            {
                case CommandType.LargeSendMessage:
                    // A sent message that this user sent from this client is dropped, so the
                    // server's echo is not processed a second time.
                    isContinue = !IsMessageBelongsToMe(((SendMessageProto)proto).UserId, ((SendMessageProto)proto).RequestId);
                    break;
                case CommandType.LargeBan:
                    isContinue = BanInfoFilter(((BanProto)proto).TeamId, ((BanProto)proto).SrcUserRole);
                    break;
            }
            if (isContinue)
            {
                NotifyProtoMessage(message);
            }
        }

        /// <summary>
        /// 禁言解禁逻辑过滤
        /// </summary>
        /// <param name="teamId"></param>
        /// <param name="srcUserRole">1: 不用过滤</param>
        /// <returns></returns>
        bool BanInfoFilter(int teamId, int srcUserRole)
        {
            // Example: srcUserRole 1 always passes. Otherwise teamId 5 passes when Teams holds ids
            // {3, 5} and is dropped when Teams holds only {3}.
            return srcUserRole == 1 || IsTeamIdBelongsToMe(teamId);
        }

        private bool IsTeamIdBelongsToMe(int teamId)
        {
            return Teams.Count == 0 || Teams.Any(team => team.TeamId == teamId);
        }

        private bool IsMessageBelongsToMe(int userId, int requestId)
        {
            // Both parts must match. A message with this user's id but an unrecorded request id,
            // for example one sent from another session, is still forwarded.
            return userId == UserId && _myMessageRequestIds.Contains(requestId);
        }

        #endregion

        private bool _isBanTabItemSelected;

        public bool IsBanTabItemSelected
        {
            get { return _isBanTabItemSelected; }
            set { Set(()=>IsBanTabItemSelected, ref _isBanTabItemSelected, value); }
        }

        private string _teamName;
        public string TeamName
        {
            get
            {
                return _teamName;
            }

            set
            {
                Set(() => TeamName, ref _teamName, value);
            }
        }

        private bool _withMentor;
        /// <summary>
        /// 当前是否包含教学经理
        /// </summary>
        public bool WithMentor
        {
            get
            {
                return _withMentor;
            }

            set
            {
                Set(() => WithMentor, ref _withMentor, value);
            }
        }

        public bool IsMentor { get; }

        public bool IsAdmin { get; }

        public bool IsAssistOrMentor { get; }

        /// <summary>
        /// 用于显示多个战队的ListView绑定集合
        /// </summary>
        public ObservableCollection<ChatSubViewModelBase> TeamList
        {
            get { return _teamList; }
            set { Set(() => TeamList, ref _teamList, value); }
        }

        /// <summary>
        /// 用户ID
        /// </summary>
        public int UserId { get; }

        /// <summary>
        /// 用户类型
        /// </summary>
        public UserType UserType { get; }

        /// <summary>
        /// 老师助教授课view model
        /// </summary>
        public LargeAssistSubViewModel Assist { get; }

        /// <summary>
        /// 正在显示的聊天ViewModel(可能和TeamList里某项是同一引用)
        /// </summary>
        public ChatSubViewModelBase Chat { get; private set; }

        /// <summary>
        /// 教学经理聊天
        /// </summary>
        public MentorLargeChatSubViewModel MentorChat { get; }

        public MentorLargeToolSubViewModel MentorTool { get; }

        /// <summary>
        /// PDF播放viewmodel
        /// </summary>
        public PdfContentSubViewModel PdfContent { get; }

        /// <summary>
        /// 麦克风 viewmodel
        /// </summary>
        public LargeMicSubViewModel Mic { get; }

        public VideoSubViewModel Video { get; private set; }

        /// <summary>
        /// 白板板书 viewmodel
        /// </summary>
        public CanvasSubViewModel Canvas { get; }

        public MentorAssistLargeBanSubViewModel BanInfo { get; }

        /// <summary>
        /// 课程状态 viewmodel
        /// </summary>
        public StatusSubViewModel LessonStatus { get; }

        /// <summary>
        /// 助教风采台
        /// </summary>
        public StudentLargeAssistRankSubViewModel AssistRank { get; }

        public VideoDebugInfoSubViewModel VideoDebugInfo { get; }

        public BackstageSubViewModel Backstage { get; }

        public StudentSignInSubViewModel StudentSignIn { get; }

        public MentorLargeSignInSubViewModel MentorSignIn { get; }

        /// <summary>
        /// 战队测试排行榜
        /// </summary>
        public LargeTeamQuizRankSubViewModel TeamQuizRank { get; }

        /// <summary>
        /// 战队全勤排行榜
        /// </summary>
        public TeamFullAttendanceRankSubViewModel TeamFullAttendanceRank { get; }

        /// <summary>
        /// 战队积分排行榜
        /// </summary>
        public LargeTeamScoreRankSubViewModel TeamScoreRank { get; }

        /// <summary>
        /// 战队发言之星排行榜
        /// </summary>
        public LargeTeamSpeakingRankSubViewModel TeamSpeakingStarRank { get; }

        public ReplayMarkSubViewModel ReplayMark { get; }

        public SpeakingSubViewModel Speaking { get; }

        public LargeBallotSubViewModel Ballot { get; }

        public LargeRecessSubViewModel Recess { get; }

        public StudentLargeRewardSubViewModel Reward { get; }

        /// <summary>
        /// The engine is destroyed before the base cleanup runs.
        /// </summary>
        public override void Cleanup()
        {
            DestroyEngine();
            base.Cleanup();
        }

        public void DestroyEngine()
        {
            // Destroy is passed to EngineLoop.RunInLoop rather than called directly.
            EngineLoop.RunInLoop(EngineManager.Destroy);
        }

        /// <summary>
        /// This property reads and writes LessonStatus.IsBaned, so the ban state lives in one
        /// place.
        /// </summary>
        public bool IsBaned
        {
            get
            {
                return LessonStatus.IsBaned;
            }

            set
            {
                LessonStatus.IsBaned = value;
            }
        }

        public void Dispose()
        {
            // Only Video and Chat are released here. Other sub view models are left to Cleanup.
            Video = null;
            Chat.Dispose();
            Chat = null;
        }

        public void SendChatMessage(Foundation.Chat.ChatItem chatItem)
        {
            // The id is recorded before sending so the echo filter already knows it when the
            // server's copy arrives.
            _myMessageRequestIds.Add(chatItem.RequestId);
            // Mentors send through MentorChat, and everyone else sends a SendMessageProto through
            // the live engine.
            if (IsMentor)
            {
                MentorChat.SendChatMessage(chatItem);
            }
            else
            {
                LiveEngineHelper.SendProto<SendMessageProto>(p => p.BuildFromChatItem(chatItem));
            }

            // Assistants and mentors also send the sender's id, nickname, role and content to the
            // real-time log under a debug event name.
            if (IsAssistOrMentor)
            {
                var eventName = "/debug/sendProto/SendMessageProto";
                var details = new Dictionary<string, string>();
                details.Add("chatItemUserId", chatItem.UserId.ToString());
                details.Add("nickname", chatItem.Nickname);
                details.Add("userRole", chatItem.UserRole.ToString());
                details.Add("content", chatItem.Content);
                RealTimeLogger.LogEvent(eventName, details, null, RealTimeLogLevel.Info, Foundation.Util.Logger.CommonLogger);
            }
        }

        public void SendImageMessage(Foundation.Chat.ChatItem chatItem)
        {
            // The id is recorded for every user, but only a mentor's image message is sent by this
            // method.
            _myMessageRequestIds.Add(chatItem.RequestId);
            if (IsMentor)
            {
                MentorChat.SendImageMessage(chatItem);
            }
        }

        public virtual void UpdateQuizState(bool inQuiz)
        {
            // Entering a quiz clears a student's chat. Assistants and mentors keep theirs, and
            // leaving a quiz clears nothing.
            if (inQuiz && !IsAssistOrMentor)
            {
                Chat?.CleanChatMessage();
            }
            // The PDF view and the lesson status follow the quiz state both when entering and when
            // leaving.
            PdfContent.InQuiz = inQuiz;
            LessonStatus.InExercise = inQuiz;
        }
    }
}
