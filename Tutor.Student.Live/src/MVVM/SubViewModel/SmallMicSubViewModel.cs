/*
 * A view model that keeps the list of students shown on the small-class mic area in step with room
 * protocol messages and replay seeks, and drives the hands-up button from the student's own state.
 * Live protocol messages enter through OnProtoMessage and replay seeks through OnReplayMessage.
 * Both feed the same add, remove and clear helpers, and those helpers run their list changes
 * inside UIHelper.RunInUIThread. Every change to StudentVideoList re-evaluates the area's
 * visibility, the own OnMic flag and the left/right/centre audio placement, so callers never set
 * these directly.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.SmallProto;
using Tutor.Foundation.Service;
using Tutor.Logic.Frog;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;
using Tutor.Student.Agent;
using static Tutor.Student.Const.StudentFrog;
using Tutor.Student.MVVM.Control;
using Tutor.Student.MVVM.Model;
using TutorEngineAdapter.sylafen;

namespace Tutor.Student.MVVM.SubViewModel
{
    /// <summary>
    ///     小班麦克风的VM，用于RightVideoWindow窗口
    /// </summary>
    public class SmallMicSubViewModel : TutorViewModelBase, IProtoMessageHandler, IReplayPlayerMessageHandler
    {
        /// <summary>
        /// Compared with each on-mic user's id to mark which list entry is the local student.
        /// </summary>
        private readonly IUserInfoService _userInfoService;
        /// <summary>
        /// Read once in the constructor, so a view model built for a live episode never switches to
        /// replay behaviour later.
        /// </summary>
        private readonly bool _isReplay;

        /// <summary>
        /// Only consulted in replay, where it decides whether adding a user reopens the mic area.
        /// </summary>
        public bool UserShowMic { get; set; } = true;

        /// <summary>
        ///     getMicState用的FrogEnv
        /// </summary>
        protected FrogBase FrogEnv { get; }

        /// <summary>
        /// </summary>
        public SmallMicSubViewModel()
        {
            // Needs IEpisodeService and IUserInfoService registered in SimpleIoc before
            // construction.
            var episodeService = SimpleIoc.Default.GetInstance<IEpisodeService>();
            _userInfoService = SimpleIoc.Default.GetInstance<IUserInfoService>();

            _isReplay = episodeService.IsReplay;

            // Built once from the episode detail and reused for every frog item this view model
            // records.
            FrogEnv = LiveFrogHelper.CurrentFrogEnv(episodeService.EpisodeDetail);

            StudentVideoList = new ObservableCollection<StudentVideoDataModel>();
        }


        /// <summary>
        ///     当前麦克风上面的学生视频
        /// </summary>
        public ObservableCollection<StudentVideoDataModel> StudentVideoList { get; set; }


        private bool _isApplyingMic;
        /// <summary>
        /// Starts with the same text that the false branch of IsApplyingMic writes, so the button
        /// reads correctly before any state message arrives.
        /// </summary>
        private string _micButtonContent = "举手";
        private bool _onMic;
        /// <summary>
        /// Starts hidden; only ToggleMicArea changes it, called when the list goes from empty to
        /// one entry or back to empty.
        /// </summary>
        private Visibility _micAreaVisibility = Visibility.Hidden;
        private bool _toggleMicButtonChecked;
        private Thickness _toggleMicButtonMargin;

        /// <summary>
        ///     学生申请了上麦后, 按钮变成取消
        /// </summary>
        public bool IsApplyingMic
        {
            get { return _isApplyingMic; }
            set
            {
                // The button text is written before Set runs, so it is refreshed even when the
                // flag value does not change.
                if (value)
                {
                    MicButtonContent = "取消";
                }
                else
                {
                    MicButtonContent = "举手";
                }

                Set(() => IsApplyingMic, ref _isApplyingMic, value);
            }
        }

        /// <summary>
        ///     学生举手按钮内容
        /// </summary>
        public string MicButtonContent
        {
            get { return _micButtonContent; }
            set { Set(() => MicButtonContent, ref _micButtonContent, value); }
        }

        /// <summary>
        ///     学生在麦上时, 按钮变成不可用
        /// </summary>
        public bool OnMic
        {
            get { return _onMic; }
            set { Set(() => OnMic, ref _onMic, value); }
        }

        /// <summary>
        ///     麦克风区域是否可见
        /// </summary>
        public Visibility MicAreaVisibility
        {
            get { return _micAreaVisibility; }
            set { Set(() => MicAreaVisibility, ref _micAreaVisibility, value); }
        }

        /// <summary>
        ///     显示麦克风区域按钮是否被选中
        /// </summary>
        public bool ToggleMicButtonChecked
        {
            get { return _toggleMicButtonChecked; }
            set { Set(() => ToggleMicButtonChecked, ref _toggleMicButtonChecked, value); }
        }

        /// <summary>
        ///     显示麦克风区域按钮的外边距
        /// </summary>
        public Thickness ToggleMicButtonMargin
        {
            get { return _toggleMicButtonMargin; }
            set { Set(() => ToggleMicButtonMargin, ref _toggleMicButtonMargin, value); }
        }

        /// <summary>
        ///     麦位视频区域的padding
        /// </summary>
        public Thickness StudentVideoAreaPadding
        {
            get
            {
                // Derived from the first entry only: a Video session gives 12,19,12,19 and
                // anything else, or an empty list, gives 7 on every side. Nothing raises a change
                // for this property except AddUserToMicList.
                var padding = StudentVideoList.FirstOrDefault()?.SessionType ==
                        StudentSessionType.Video
                    ? new Thickness(12, 19, 12, 19)
                    : new Thickness(7, 7, 7, 7);
                return padding;
            }
        }

        private RelayCommand _handsUpCommand;

        /// <summary>
        ///     举手按钮Command
        /// </summary>
        public RelayCommand HandsUpCommand
        {
            get
            {
                // Created lazily on first access and cached, so bindings share one command
                // instance.
                return _handsUpCommand ?? (_handsUpCommand = new RelayCommand(() =>
                {
                    // The command does not change IsApplyingMic itself; the flag flips only when a
                    // StudentState or enter result arrives, so a second click before that reply
                    // sends the same proto again. Only hands-up is recorded as a frog click.
                    if (!IsApplyingMic)
                    {
                        FrogHelper.AddFrogItem(FrogEnv.Click("handsUp"));
                        LiveEngineHelper.SendProto<HandsUpProto>();
                    }
                    else
                    {
                        LiveEngineHelper.SendProto<CancelHandsUpProto>();
                    }
                }));
            }
        }

        /// <summary>
        ///     协议消息处理器
        /// </summary>
        /// <param name="message"></param>
        public void OnProtoMessage(ProtoMessage message)
        {
            var proto = message.ProtoTuple.Proto;
            // The proto is cast to the type that matches its command; other command types are
            // ignored.
            switch (message.CommandType)
            {
                case CommandType.SmallStudentEnterResult:
                    OnStudentEnterRoomResult((StudentEnterResultProto)proto);
                    break;
                case CommandType.SmallRoomMicState:
                    OnRoomMicState((RoomMicStateProto)proto);
                    break;
                case CommandType.SmallStudentState:
                    OnStudentState((StudentStateProto)proto);
                    break;
                case CommandType.SmallRoomSnapshot:
                    OnRoomSnapshot((RoomSnapshotProto)proto);
                    break;
            }
        }

        private void OnStudentEnterRoomResult(StudentEnterResultProto proto)
        {
            // The list is rebuilt from scratch on entry, so entries left from before a reconnect
            // do not survive.
            ClearMicList();
            foreach (var onMicUser in proto.RoomInfo.MicState.OnMicUser)
            {
                AddUserToMicList(onMicUser, proto.RoomInfo.MicState.SessionType);
            }

            // The hands-up flag is taken from the student state inside the enter result.
            OnStudentState(proto.StudentState);
        }

        /// <summary>
        ///     麦上的学生视频(视频存放窗口)
        /// </summary>
        /// <param name="proto"></param>
        public void OnRoomMicState(RoomMicStateProto proto)
        {
            UIHelper.RunInUIThread(() =>
            {
                // The null check runs inside the UI-thread callback, so a null mic state such as a
                // snapshot without one changes nothing.
                if (proto == null)
                {
                    return;
                }

                // Each branch ends with the list holding exactly the proto's on-mic users. When
                // the proto has more users, new ones are added first and absent ones removed
                // after. For example, list {1,2} and proto {2,3,4} adds 3 and 4, then removes 1.
                if (proto.OnMicUser.Count > StudentVideoList.Count)
                {
                    // 有人上麦了
                    foreach (var user in proto.OnMicUser)
                    {
                        if (!IsUserInMicList(user.UserId))
                        {
                            AddUserToMicList(user, proto.SessionType);
                        }
                    }

                    foreach (var user in StudentVideoList.ToList())
                    {
                        if (proto.OnMicUser.SingleOrDefault(x => x.UserId == user.SenderId) == null)
                        {
                            RemoveUserFromMicList(user.SenderId);
                        }
                    }
                }
                else if (proto.OnMicUser.Count < StudentVideoList.Count)
                {
                    // 有人下麦了
                    foreach (var user in StudentVideoList.ToList())
                    {
                        // When the proto has fewer users, leavers are removed before newcomers are
                        // added, so the order is the reverse of the growing case.
                        if (proto.OnMicUser.SingleOrDefault(x => x.UserId == user.SenderId) == null)
                        {
                            RemoveUserFromMicList(user.SenderId);
                        }
                    }

                    foreach (var user in proto.OnMicUser)
                    {
                        if (!IsUserInMicList(user.UserId))
                        {
                            AddUserToMicList(user, proto.SessionType);
                        }
                    }
                }
                else
                {
                    // With equal counts the set may still differ, for example {1,2} against {2,3},
                    // so removal and addition both still run, and surviving entries also get their
                    // camera state refreshed.
                    foreach (var user in StudentVideoList.ToList())
                    {
                        var userEntryProto = proto.OnMicUser.SingleOrDefault(x => x.UserId == user.SenderId);
                        if (userEntryProto == null)
                        {
                            RemoveUserFromMicList(user.SenderId);
                            continue;
                        }
                        // 并不关心自己的摄像头状态
                        if (user.IsSender && !_isReplay)
                        {
                            continue;
                        }

                        // An unset CameraAvailable counts as unavailable.
                        var cameraAvailable = userEntryProto.CameraAvailableSpecified &&
                                              userEntryProto.CameraAvailable;

                        // Receiving restarts or stops only when the camera state actually changes.
                        // In live mode the student's own entry was already skipped.
                        if (user.SenderCameraAvailable == cameraAvailable)
                        {
                            continue;
                        }

                        user.SenderCameraAvailable = cameraAvailable;
                        if (user.SenderCameraAvailable)
                        {
                            user.StartReceive();
                        }
                        else
                        {
                            user.StopReceive();
                        }
                    }

                    // Adds users that appeared while the count stayed the same.
                    foreach (var user in proto.OnMicUser)
                    {
                        if (!IsUserInMicList(user.UserId))
                        {
                            AddUserToMicList(user, proto.SessionType);
                        }
                    }
                }
            });
        }

        /// <summary>
        ///     只处理举手状态的变化
        /// </summary>
        /// <param name="proto"></param>
        private void OnStudentState(StudentStateProto proto)
        {
            // Only the hands-up flag is read from the state; the button text follows through the
            // IsApplyingMic setter.
            IsApplyingMic = proto.HandsUp;
        }

        private void OnRoomSnapshot(RoomSnapshotProto proto)
        {
            // Snapshots without Reset are ignored; a reset one clears the list and rebuilds it
            // from its mic state.
            if (proto.Reset)
            {
                UpdateRoomSnapshot(proto);
            }
        }

        #region 摘抄自LiveVMManager.用来管理学生的视频和音频.

        //摘抄自LiveVMManager.用来管理学生的视频和音频.

        private void AddUserToMicList(UserEntryProto user, StudentSessionType sessionType)
        {
            UIHelper.RunInUIThread(() =>
            {
                StudentVideoList.SingleOrDefault(x => x.SenderId == user.UserId);

                // The entry is flagged as the sender when its user id equals the logged-in user's
                // id.
                var protoTest = new StudentVideoDataModel(user.UserId, user.FormatedUserName(),
                    user.UserId == _userInfoService.User.Id, user.AvatarId, _isReplay, sessionType);

                // 记录上麦yyyy
                if (protoTest.IsSender && !protoTest.IsReplay)
                {
                    FrogHelper.AddFrogItem(FrogEnv.Event("onMic"));
                    OnMic = true;
                }

                // Camera state uses the same rule as in OnRoomMicState, so an unset field means no
                // camera.
                protoTest.SenderCameraAvailable = user.CameraAvailableSpecified && user.CameraAvailable;

                StudentVideoList.Add(protoTest);


                // && binds tighter than ||. In live mode the area opens only when this add makes
                // the first entry. In replay it opens on every add while UserShowMic is true.
                if (StudentVideoList.Count == 1 && !_isReplay || _isReplay && UserShowMic)
                {
                    ToggleMicArea(false);
                }

                // 大班切小班视频就无效, 所以手动刷新小班视频区域的Padding
                RaisePropertyChanged("StudentVideoAreaPadding");
                // Raised by hand after each add, since the padding depends on the first entry's
                // session type. Positions are then reassigned because the list changed.
                RefreshAudioSpatialStatus();
            });
        }

        private void RemoveUserFromMicList(int userId)
        {
            UIHelper.RunInUIThread(() =>
            {
                // The entry is looked up by sender id. If it is the local student, OnMic is
                // cleared, and Cleanup runs before the entry leaves the list.
                var userDataModel = StudentVideoList.SingleOrDefault(x => x.SenderId == userId);
                if (userDataModel.IsSender)
                {
                    OnMic = false;
                }
                userDataModel.Cleanup();
                StudentVideoList.Remove(userDataModel);
                // An empty list hides the mic area again, mirroring the show on the first add.
                if (StudentVideoList.Count == 0)
                {
                    ToggleMicArea(true);
                }

                RefreshAudioSpatialStatus();
            });
        }

        /// <summary>
        ///     暴露给外部使用的方法, 移除所有学生, 房间解散
        /// </summary>
        public void ClearMicList()
        {
            UIHelper.RunInUIThread(() =>
            {
                // Iterates over a copy because RemoveUserFromMicList removes from StudentVideoList
                // during the loop.
                foreach (var student in StudentVideoList.ToList())
                {
                    RemoveUserFromMicList(student.SenderId);
                }
            });
        }

        private bool IsUserInMicList(int userId)
        {
            // Presence is tested with SingleOrDefault, which throws if two entries share a sender
            // id.
            return StudentVideoList.SingleOrDefault(x => x.SenderId == userId) != null;
        }

        /// <summary>
        ///     重新规划每个学生音频的左右位置
        /// </summary>
        private void RefreshAudioSpatialStatus()
        {
            UIHelper.RunInUIThread(() =>
            {
                // 每次人数有变化就要重新分配方位
                using (var enumerator = StudentVideoList.GetEnumerator())
                {
                    // Positions follow list order: the first entry is placed left, the second
                    // right, the third centred. A fourth or later entry gets StartReceiveAudio but
                    // no position call.
                    var index = 0;
                    while (enumerator.MoveNext())
                    {
                        var item = enumerator.Current;
                        item.StartReceiveAudio();
                        switch (index)
                        {
                            case 0:
                                item.SetAudioSpatialPosition(AudioSpatialPosition.Left);
                                break;
                            case 1:
                                item.SetAudioSpatialPosition(AudioSpatialPosition.Right);
                                break;
                            case 2:
                                item.SetAudioSpatialPosition(AudioSpatialPosition.Centered);
                                break;
                        }
                        ++index;
                    }
                }
            });
        }

        /// <summary>
        ///     因为消息是异步的, 上下课会导致RestAPI重连, 所以直接使用RestAPI重连后的信息进行更新
        /// </summary>
        /// <param name="roomSnapshot"></param>
        public void UpdateRoomSnapshot(RoomSnapshotProto roomSnapshot)
        {
            // A null snapshot, as from a seek with no simulate room, leaves the list as it is.
            if (roomSnapshot == null)
            {
                return;
            }

            // Clearing first makes OnRoomMicState see an empty list, so every user in the snapshot
            // is added again.
            ClearMicList();
            OnRoomMicState(roomSnapshot.RoomInfo.MicState);
        }

        /// <summary>
        ///     暂时隐藏麦序区域, true 隐藏 , false 显示
        /// </summary>
        /// <param name="hide"></param>
        public void ToggleMicArea(bool hide)
        {
            // Hiding also resets the toggle margin to zero and checks the toggle, so the toggle
            // state always mirrors the area's visibility.
            if (hide)
            {
                MicAreaVisibility = Visibility.Hidden;
                ToggleMicButtonMargin = new Thickness(0);
                ToggleMicButtonChecked = true;
            }
            else
            {
                MicAreaVisibility = Visibility.Visible;
                // The bottom margin follows the first entry's session type: 68 for Video and 130
                // otherwise.
                if (StudentVideoList.FirstOrDefault()?.SessionType == StudentSessionType.Video)
                {
                    ToggleMicButtonMargin = new Thickness(0, 0, 0, 68);
                }
                else
                {
                    ToggleMicButtonMargin = new Thickness(0, 0, 0, 130);
                }

                ToggleMicButtonChecked = false;
            }
        }

        #endregion

        /// <summary>
        ///     回放消息处理器
        /// </summary>
        /// <param name="message"></param>
        public void OnReplayMessage(ReplayPlayerMessage message)
        {
            var messageType = message.MessageType;
            // Only SeekFinished is handled; other replay messages are ignored.
            if (messageType == ReplayPlayerMessageType.SeekFinished)
            {
                OnSeekFinished((SmallReplaySimulateRoom)message.SimulateRoom);
            }
        }

        private void OnSeekFinished(SmallReplaySimulateRoom smallReplaySimulateRoom)
        {
            // After a seek the list is rebuilt from the simulated room's resulting snapshot; a
            // null room gives a null snapshot, which UpdateRoomSnapshot ignores.
            UpdateRoomSnapshot(smallReplaySimulateRoom?.ResultRoomSnapShot());
        }
    }
}
