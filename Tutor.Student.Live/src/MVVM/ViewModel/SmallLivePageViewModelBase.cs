/*
 * Builds the view model for a live small-room lesson and routes server messages to its sub view
 * models. The constructor reads the user id, admin flag and episode detail, creates each sub view
 * model and lists it in SubViewModels, then wires a SmallCommandDispatcher into a
 * LiveEnterRoomAgent that is registered for cleanup. Nothing is fetched until
 * StartRequestServerContent starts that agent. Incoming protos pass through OnPreProtoMessage,
 * which drops the server's echo of chat messages this client sent itself, using the request ids
 * that SendChatMessage records. Cleanup destroys the engine on the engine loop before the base
 * cleanup runs.
 */
using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Ioc;

using Tutor.Foundation.Chat;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.SmallProto;
using Tutor.Foundation.Service;
using Tutor.Foundation.Thread;

using Tutor.Logic.Agent;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Logic.Storage;
using Tutor.Logic.ViewModel;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.SubViewModel;
using Tutor.Student.MVVM.SubViewModel.ChatSubViewModel;
using Tutor.Student.Model;

namespace Tutor.Student.MVVM.ViewModel
{
    /// <summary>
    /// Several sub view models receive this instance directly, so it serves both as the live page
    /// view model and as the chat message service behind IChatMessageService.
    /// </summary>
    public class SmallLivePageViewModelBase : TutorRoomPageViewModel<SmallRoomPageModel>, ILivePageViewModel, IChatMessageService
    {
        /// <summary>
        /// Read once at construction; it is compared with the sender of incoming chat protos and
        /// handed to the enter-room agent.
        /// </summary>
        private readonly int _userId;
        private readonly LiveEnterRoomAgent _liveEnterRoomAgent;
        /// <summary>
        /// Request ids of chat items sent from this client; SendChatMessage adds to it and
        /// IsMessageBelongsToMe reads it.
        /// </summary>
        private readonly List<int> _myMessageRequestIds = new List<int>();

        [PreferredConstructor]
        public SmallLivePageViewModelBase(IEpisodeService episodeService,
            IUserRoleService userRoleService, IUserInfoService userInfoService, ISmallLivePage page)
            : base(new SmallRoomPageModel())
        {
            _userId = userInfoService.User.Id;
            IsAdmin = userRoleService.IsAdmin;
            var episodeDetail = episodeService.EpisodeDetail;

            // Runs before any sub view model is built, so Chat and the others constructed below
            // only see chat storage after the drop.
            StorageHelper.Chat.DropDb();

            Assist = new SmallAssistSubViewModel(this);
            // Order matters below: PdfContent and LessonStatus must exist before ReplayMark,
            // Speaking, RolePlay and EnglishQuiz, which take them as arguments.
            PdfContent = new PdfContentSubViewModel(episodeService, page);
            Canvas = new CanvasSubViewModel();
            Mic = new SmallMicSubViewModel();
            Video = new VideoSubViewModel();
            LessonStatus = new StatusSubViewModel(this);
            VideoDebugInfo = new VideoDebugInfoSubViewModel(episodeDetail.Teacher.Id);
            Backstage = new BackstageSubViewModel(episodeService);
            ReplayMark = new ReplayMarkSubViewModel(episodeService, LessonStatus);
            Speaking = new SpeakingSubViewModel(episodeService, page, userRoleService, PdfContent, 0);
            RolePlay = new SmallRolePlaySubViewModel(PdfContent, page);
            Reward = new SmallRewardSubViewModel(episodeService, userRoleService, this);
            TeamFullAttendanceRank = new TeamFullAttendanceRankSubViewModel(this);
            StudentSignIn = new StudentSignInSubViewModel(this, userRoleService, episodeService);
            // Chat is made visible as soon as it is created.
            Chat = new StudentChatSubViewModel(this, null, false) {IsVisible = true};
            EnglishQuiz = new StudentSingleEnglishQuizSubViewModel(episodeService, null, this, null, PdfContent) {IsSmall = true};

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
                RolePlay,
                Reward,
                TeamFullAttendanceRank,
                StudentSignIn,
                Chat,
                EnglishQuiz
            };

            // Proto messages go through the OnPreProtoMessage filter before being broadcast;
            // errors and engine or media player messages go straight to the base notify methods.
            var dispatcher = new SmallCommandDispatcher(OnPreProtoMessage, NotifyError, NotifyEngineMessage, NotifyMediaPlayerEngineMessage);
            // The agent is only configured here; it does not start until StartRequestServerContent
            // is called.
            _liveEnterRoomAgent = new LiveEnterRoomAgent(episodeDetail, dispatcher, _userId)
            {
                ErrorHandler = OnEnterRoomAgentError
            };
            // Lets the base cleanup dispose the agent together with the page.
            AddToCleanupList(_liveEnterRoomAgent);
        }

        /// <summary>
        /// Design-time constructor: the error flag on Obsolete makes any code call a compile error,
        /// and it leaves the agent and sub view models unset.
        /// </summary>
        [System.Obsolete("Design only", true)]
        public SmallLivePageViewModelBase():base(new SmallRoomPageModel()) //用于design
        {
        }

        /// <summary>
        /// Broadcasts the error through the MVVM Light default Messenger to whatever has registered
        /// for ApiErrorMessage.
        /// </summary>
        private void OnEnterRoomAgentError(ApiErrorMessage msg)
        {
            Messenger.Default.Send(msg);
        }
        public void StartRequestServerContent()
        {
            // The null check covers the design-time constructor, which never creates the agent.
            _liveEnterRoomAgent?.StartAgent();
        }

        #region 接收处理服务器消息

        /// <summary>
        /// Only SmallSendMessage is inspected; every other command is forwarded. Example: if this
        /// user (id 42) sent request id 7, an incoming proto with UserId 42 and RequestId 7 is
        /// dropped, while one with RequestId 7 from user 43 is forwarded.
        /// </summary>
        private void OnPreProtoMessage(ProtoMessage message)
        {
            var protoOrig = message.ProtoTuple.Proto;
            bool notifyMessage = true;
            switch (message.CommandType)
            {
                case CommandType.SmallSendMessage: //IsCommandToMe  目前只需处理聊天消息，其他消息暂不需要处理
                    var proto = (SendMessageProto) protoOrig;
                    notifyMessage = !IsMessageBelongsToMe(proto.UserId, proto.RequestId);
                    break;
            }
            if (notifyMessage)
                NotifyProtoMessage(message);
        }

        #endregion

        public SmallAssistSubViewModel Assist { get; }
        public SpeakingSubViewModel Speaking { get; }
        public ChatSubViewModelBase Chat { get; private set; }
        public PdfContentSubViewModel PdfContent { get; }
        public SmallMicSubViewModel Mic { get; }
        public VideoSubViewModel Video { get; private set; }
        public CanvasSubViewModel Canvas { get; }
        public StatusSubViewModel LessonStatus { get; }
        public VideoDebugInfoSubViewModel VideoDebugInfo { get; }
        public BackstageSubViewModel Backstage { get; }
        public ReplayMarkSubViewModel ReplayMark { get; }
        public StudentSignInSubViewModel StudentSignIn { get; }
        public TeamFullAttendanceRankSubViewModel TeamFullAttendanceRank { get;  }
        public StudentSingleEnglishQuizSubViewModel EnglishQuiz { get; }
        public SmallRolePlaySubViewModel RolePlay { get; }
        public SmallRewardSubViewModel Reward { get; }
        public bool IsAdmin { get; }
        public override void Cleanup()
        {
            // The engine is destroyed first, then the base cleanup disposes the registered agent
            // and the rest.
            DestroyEngine();
            base.Cleanup();
        }

        

        public void SetExerciseStatus(bool status)
        {
            LessonStatus.InExercise = status;
        }

        public void DestroyEngine()
        {
            // Destroy is queued onto the engine loop rather than run on the calling thread.
            EngineLoop.RunInLoop(EngineManager.Destroy);
        }

        private bool IsMessageBelongsToMe(int userId, int requestId)
        {
            // Both must match: a request id alone is not enough, because other users' request ids
            // can repeat it.
            return userId == _userId && _myMessageRequestIds.Contains(requestId);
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
            // Quiz state and exercise state are the same flag, LessonStatus.InExercise.
            SetExerciseStatus(inQuizzing);
        }

        public void SendChatMessage(ChatItem chatItem)
        {
            // The id is recorded before sending so that the server echo, whenever it arrives, is
            // recognised and filtered out.
            _myMessageRequestIds.Add(chatItem.RequestId);
            LiveEngineHelper.SendProto<SendMessageProto>(p => p.BuildFromChatItem(chatItem));
        }

        public void SendImageMessage(ChatItem chatItem)
        {
           
        }
    }
}
