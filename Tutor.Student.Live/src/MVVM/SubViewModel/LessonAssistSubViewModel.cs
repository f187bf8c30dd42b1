/*
 * The side area of the older lecture room (live and replay): the teacher (name, in the room,
 * camera and video state, speech level), the class state (started, in an exercise), and the chat
 * with its ban state: messages of the room land in Messages, the student's own message is shown
 * at once and sent as a SendMessageProto, and after a send the next one waits two seconds.
 */
using System.Collections.Generic;
using System.Threading;
using System.Timers;
using Tutor.Foundation.Chat;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Foundation.Util;
using Tutor.Logic.Chat;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;
using Tutor.Student.Logic.Model;
using Tutor.Student.MVVM.Model;
using Timer = System.Timers.Timer;

namespace Tutor.Student.MVVM.SubViewModel
{
    /// <summary>
    /// Holds the teacher and chat state of the lecture room's side panel for its parent
    /// TutorViewModel, reading user and teacher data from the parent's LessonRoomPageModel.
    /// Incoming room messages arrive through OnUpdateMessage, and each resulting change (a new chat
    /// item, the user's own ban, the all-ban flag) is applied on the UI thread. Sending adds the
    /// item to Messages before the SendMessageProto goes out. OnUpdateMessage skips the user's own
    /// messages in a live room, so each appears once. RefreshSendTimer and RegTeacherInputTimer
    /// start timers that Cleanup stops.
    /// </summary>
    public class LessonAssistSubViewModel : TutorSubViewModel
    {
        // The wait between two chat messages (as in the other rooms' chat).
        private const int SendInterval = 2000;

        /// <summary>
        /// Replay mode blocks sending and changes which of the user's own messages OnUpdateMessage
        /// shows.
        /// </summary>
        private readonly bool _isReplay;
        private Timer _sendTimer;
        private ChatItemCollection _messages;
        /// <summary>
        /// Counts this view model's sends; it is pre-incremented, so the first message carries
        /// RequestId 1.
        /// </summary>
        private int _requestId;

        private string _teacherName;
        private bool _isReceiveVideo;
        private bool _teacherCameraAvailable;
        private bool _teacherVideoSending;
        private bool _classStarted;
        private bool _teacherInRoom;
        private bool _isAllBan;
        private bool _isBaned;
        private bool _inExercise;
        private bool _hasNewMessage;
        /// <summary>
        /// Starts true, so HasNewMessage stays false until the view reports that the list has left
        /// the bottom.
        /// </summary>
        private bool _isChatListViewInBottom = true;
        private uint _teacherInputLevel;

        public LessonAssistSubViewModel(TutorViewModel vm, bool isReplay) : base(vm)
        {
            _isReplay = isReplay;
        }

        /// <summary>
        /// Set once the page's video window exists; the video waits for it.
        /// </summary>
        public ManualResetEvent VideoRenderWindowReady { get; } = new ManualResetEvent(false);

        /// <summary>
        /// Null when the parent or its data model is missing or not a LessonRoomPageModel; the
        /// properties below then fall back to user id 0 and the Student type.
        /// </summary>
        private LessonRoomPageModel Model => ParentViewModel?.DataModel as LessonRoomPageModel;

        private int UserId => Model?.EpisodeDetail?.Ticket?.User?.Id ?? 0;

        private UserType UserType => Model?.EpisodeDetail?.RoomKey?.UserType ?? UserType.Student;

        public bool IsAssist => UserType == UserType.Assistant;

        public ChatItemCollection Messages
        {
            // Built on first read and reused after, so it receives the UserId and UserType of that
            // first read and an empty team list.
            get { return _messages ?? (_messages = new ChatItemCollection(UserId, UserType, new List<TeamVo>(), false, 0)); }
        }

        /// <summary>
        /// Cleared by RefreshSendTimer and set again by its timer; SendChatMessage itself does not
        /// read it.
        /// </summary>
        public bool Sendable { get; private set; } = true;

        public string TeacherName
        {
            get { return _teacherName; }
            set { Set(() => TeacherName, ref _teacherName, value); }
        }

        public bool IsReceiveVideo
        {
            get { return _isReceiveVideo; }
            set { Set(() => IsReceiveVideo, ref _isReceiveVideo, value); }
        }

        public bool TeacherCameraAvailable
        {
            get { return _teacherCameraAvailable; }
            set { Set(() => TeacherCameraAvailable, ref _teacherCameraAvailable, value); }
        }

        public bool TeacherVideoSending
        {
            get { return _teacherVideoSending; }
            set { Set(() => TeacherVideoSending, ref _teacherVideoSending, value); }
        }

        public bool ClassStarted
        {
            get { return _classStarted; }
            set { Set(() => ClassStarted, ref _classStarted, value); }
        }

        public bool TeacherInRoom
        {
            get { return _teacherInRoom; }
            set { Set(() => TeacherInRoom, ref _teacherInRoom, value); }
        }

        public bool IsAllBan
        {
            get { return _isAllBan; }
            set { Set(() => IsAllBan, ref _isAllBan, value); }
        }

        public bool IsBaned
        {
            get { return _isBaned; }
            set { Set(() => IsBaned, ref _isBaned, value); }
        }

        public bool InExercise
        {
            get { return _inExercise; }
            set { Set(() => InExercise, ref _inExercise, value); }
        }

        public bool HasNewMessage
        {
            get { return _hasNewMessage; }
            set { Set(() => HasNewMessage, ref _hasNewMessage, value); }
        }

        public bool IsChatListViewInBottom
        {
            get { return _isChatListViewInBottom; }
            set { Set(() => IsChatListViewInBottom, ref _isChatListViewInBottom, value); }
        }

        public uint TeacherInputLevel
        {
            get { return _teacherInputLevel; }
            set { Set(() => TeacherInputLevel, ref _teacherInputLevel, value); }
        }

        /// <summary>
        /// Shows the message at once and sends it to the room.
        /// </summary>
        public void SendChatMessage(string message)
        {
            // Nothing is sent in a replay or for an empty text.
            if (string.IsNullOrEmpty(message) || _isReplay)
            {
                return;
            }
            var chatItem = new ChatItem
            {
                UserRole = (int)UserType,
                Nickname = Model?.EpisodeDetail?.Ticket?.User?.Nickname,
                Content = message,
                UserId = UserId,
                MessageId = -1,
                RequestId = ++_requestId,
            };
            // The local copy is added before the send; in a live room, OnUpdateMessage later skips
            // the room's copy of it.
            Messages.AddRange(new[] { chatItem });
            LiveEngineHelper.SendProto<SendMessageProto>(p => p.BuildFromChatItem(chatItem));
        }

        /// <summary>
        /// The next message may go only after the send interval.
        /// </summary>
        public void RefreshSendTimer()
        {
            Sendable = false;
            // Disposing the previous timer restarts the full wait on each send: sends at 0 s and
            // 1.5 s leave Sendable false until 3.5 s.
            _sendTimer?.Dispose();
            // AutoReset false makes it fire once; its Elapsed runs on a thread-pool thread, not
            // the UI thread.
            _sendTimer = new Timer(SendInterval) { AutoReset = false };
            _sendTimer.Elapsed += (s, e) => Sendable = true;
            _sendTimer.Start();
        }

        /// <summary>
        /// The assistant bans the writer of a chat message.
        /// </summary>
        public void Ban(ChatItem item)
        {
            if (item == null)
            {
                return;
            }
            // The sender's fields fall back to id 0 and a null nickname when the ticket has no
            // user; the target's fields come from the chat item.
            var user = Model?.EpisodeDetail?.Ticket?.User;
            LiveEngineHelper.SendProto<BanProto>(p =>
            {
                p.UserId = item.UserId;
                p.Nickname = item.Nickname;
                p.SrcUserId = user?.Id ?? 0;
                p.SrcNickname = user?.Nickname;
                p.SrcUserRole = (int)UserType;
            });
        }

        /// <summary>
        /// Mirrors Ban, taking the target from a BanInfo entry instead of a chat item.
        /// </summary>
        public void UnBan(BanInfo item)
        {
            if (item == null)
            {
                return;
            }
            var user = Model?.EpisodeDetail?.Ticket?.User;
            LiveEngineHelper.SendProto<UnbanProto>(p =>
            {
                p.UserId = item.UserId;
                p.Nickname = item.Nickname;
                p.SrcUserId = user?.Id ?? 0;
                p.SrcNickname = user?.Nickname;
                p.SrcUserRole = (int)UserType;
            });
        }

        public void RegTeacherInputTimer()
        {
            // UpdateTeacherInputLevel stays on TimerCenter's Add200MsElapsedHandler list until
            // UnRegTeacherInputTimer or Cleanup removes it.
            TimerCenter.Add200MsElapsedHandler(UpdateTeacherInputLevel);
        }

        public void UnRegTeacherInputTimer()
        {
            TimerCenter.Remove200MsElapsedHandler(UpdateTeacherInputLevel);
        }

        private void UpdateTeacherInputLevel(object source, ElapsedEventArgs e)
        {
            // The teacher id is read on the timer's thread, with 0 when no teacher is known; the
            // level query and the property update run on the UI thread.
            var teacherId = Model?.EpisodeDetail?.Teacher?.Id ?? 0;
            UIHelper.RunInUIThread(() =>
                TutorLiveEngineCenter.GetSpeechOutputLevel(teacherId, level => TeacherInputLevel = level, true));
        }

        public override void OnUpdateMessage(UpdateMessage message)
        {
            // Null when Data1 is not a ProtoTuple; each case then uses as-casts, so a message with
            // an unexpected proto type changes nothing.
            var proto = (message.Data1 as ProtoTuple)?.Proto;
            switch (message.CommandType)
            {
                case CommandType.LargeSendMessage:
                    var send = proto as SendMessageProto;
                    // The student's own messages are on screen already.
                    if (send != null && !(send.UserId == UserId && !_isReplay))
                    {
                        // In a replay SendChatMessage adds nothing, so the user's own messages
                        // come only from here.
                        UIHelper.RunInUIThread(() => AddMessage(send.ToChatItem()));
                    }
                    break;
                case CommandType.LargeBan:
                    // A null proto makes the lifted comparison false, so only a ban naming this
                    // user sets IsBaned.
                    if ((proto as BanProto)?.UserId == UserId)
                    {
                        UIHelper.RunInUIThread(() => IsBaned = true);
                    }
                    break;
                case CommandType.LargeUnBan:
                    if ((proto as UnbanProto)?.UserId == UserId)
                    {
                        UIHelper.RunInUIThread(() => IsBaned = false);
                    }
                    break;
                case CommandType.LargeAllBan:
                    var allBan = proto as AllBanProto;
                    if (allBan != null)
                    {
                        // An assistant is never marked all-banned, whatever the message says.
                        UIHelper.RunInUIThread(() => IsAllBan = !IsAssist && allBan.AllBan);
                    }
                    break;
            }
        }

        private void AddMessage(ChatItem item)
        {
            Messages.AddRange(new[] { item });
            // HasNewMessage is raised only while the list is scrolled away from the bottom.
            if (!IsChatListViewInBottom)
            {
                HasNewMessage = true;
            }
        }

        public override void Cleanup()
        {
            // Both timers are stopped before the base cleanup runs.
            UnRegTeacherInputTimer();
            _sendTimer?.Dispose();
            _sendTimer = null;
            base.Cleanup();
        }
    }
}
