/*
 * Tracks the role-play slots of a small-class room and starts or stops the audio and video streams
 * of whoever sits in each slot. Snapshot, enter-result, room-info and page-state messages all pass
 * down through OnRoomInfo and OnPageState into OnRolePlayState. OnRolePlayState compares the slot
 * list with the incoming users and adds, replaces or removes them. A page change first rebuilds
 * the slots from the current section's zones. Engine messages keep the local camera and mic counts
 * current so the student's own sending follows hot-plugged devices, and replay messages stop
 * streams around a seek and then reapply the simulated room's snapshot.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Timers;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.SmallProto;
using Tutor.Foundation.Service;
using Tutor.Foundation.Thread;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.Message;
using Tutor.Logic.Live;
using Tutor.Logic.ViewModel;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.Model;
using Tutor.UI.Control;
using TutorEngineAdapter.sylafen;

namespace Tutor.Student.MVVM.SubViewModel
{
    public class SmallRolePlaySubViewModel : TutorViewModelBase, IProtoMessageHandler, IEngineMessageHandler, IReplayPlayerMessageHandler
    {
        private readonly IUserInfoService _userInfoService;
        private readonly IEpisodeService _episodeService;
        private readonly IKeynoteAware _keynoteAware;
        private readonly IToastService _toastService;

        /// <summary>
        /// True when any slot holds the local user. It is recomputed after every add and remove,
        /// and the device-change handlers read it to decide whether local sending must follow a
        /// device change.
        /// </summary>
        private bool _isSelfRolePlaying;
        /// <summary>
        /// Refreshed on the engine loop. Only a change from zero to non-zero, or back to zero,
        /// makes the handlers start or stop local sending.
        /// </summary>
        private int _selfCameraCount;
        private int _selfMicCount;

        /// <summary>
        /// Starts at -1 so the first page state always differs from it and builds the slots. Reset
        /// sets it back to -1 so the next page state rebuilds them.
        /// </summary>
        private int _currentPageId = -1;

        /// <summary>
        /// Slot position equals the zone Index set in UpdateRolePlayZone, and
        /// UpdateRolePlayUserEntry uses the message index directly as the position.
        /// </summary>
        private ObservableCollection<RolePlayItemBase> _rolePlayItems;
        private bool _showRolePlay;
        private int _rolePlayingCount;

        private static readonly string SelfStartRolePlayToastText = "请开始你的扮演";
        private static readonly string SelfEndRolePlayToastText = "角色扮演已结束";

        public SmallRolePlaySubViewModel(IKeynoteAware keynoteAware, IToastService toastService = null)
        {
            _userInfoService = GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<IUserInfoService>();
            _episodeService = GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<IEpisodeService>();
            _keynoteAware = keynoteAware;
            _toastService = toastService ?? GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<IToastService>();
        }

        private bool _isReplay { get { return _episodeService.IsReplay; } }
        private bool _selfCameraAvailable { get { return _selfCameraCount > 0; } }
        /// <summary>
        /// Compared with each slot's UserId to tell whether that slot is the local student.
        /// </summary>
        private int _selfUserId { get { return _userInfoService.User.Id; } }

        public ObservableCollection<RolePlayItemBase> RolePlayItems { get { return _rolePlayItems ?? (_rolePlayItems = new ObservableCollection<RolePlayItemBase>()); } set { Set(() => RolePlayItems, ref _rolePlayItems, value); } }

        // 显隐状态目前由是否有角色扮演者控制
        public bool ShowRolePlay { get { return _showRolePlay && RolePlayingCount > 0; } set { Set(() => ShowRolePlay, ref _showRolePlay, value); } }
        /// <summary>
        /// ShowRolePlay's getter reads this count, so its change is raised here too; otherwise
        /// bindings would not refresh when the last player leaves.
        /// </summary>
        public int RolePlayingCount { get { return _rolePlayingCount; } set { Set(() => RolePlayingCount, ref _rolePlayingCount, value); RaisePropertyChanged(() => ShowRolePlay); } }

        /// <summary>
        /// SeekStarted marks occupied slots as seeking and stops playing their streams.
        /// SeekFinished clears the flag, stops them again and applies the simulated room's result
        /// snapshot.
        /// </summary>
        public void OnReplayMessage(ReplayPlayerMessage message)
        {
            switch (message.MessageType)
            {
                case ReplayPlayerMessageType.SeekStarted:
                    RolePlayItemsInSeeking();
                    break;
                case ReplayPlayerMessageType.SeekFinished:
                    RolePlayItemsNotSeeking();
                    OnSeekFinished((SmallReplaySimulateRoom)message.SimulateRoom);
                    break;
            }
        }

        private void OnSeekFinished(SmallReplaySimulateRoom simulateRoom)
        {
            // A null room or null result passes null, and UpdateRoomSnapshot returns on null.
            UpdateRoomSnapshot(simulateRoom?.ResultRoomSnapShot());
        }

        public void OnEngineMessage(EngineMessage message)
        {
            switch (message.Type)
            {
                case EngineMessageType.VideoInputDeviceChanged:
                    // Replay never starts local capture, so device changes are ignored there.
                    if (_isReplay) break;
                    EngineLoop.RunInLoop(() =>
                                             {
                                                 // The old count is read inside the loop so the
                                                 // before/after comparison and the send calls all run
                                                 // on the engine loop.
                                                 var oldSelfCameraCount = _selfCameraCount;
                                                 _selfCameraCount = TutorLiveEngineCenter.GetNumberOfCaptureDevices();

                                                 if (_isSelfRolePlaying)
                                                 {
                                                     // Only edges act. For example, 0 to 1 cameras starts
                                                     // capture and send, 1 to 2 does nothing, and 2 to 0
                                                     // stops both.
                                                     if (oldSelfCameraCount == 0 && _selfCameraCount > 0)
                                                     {
                                                         VideoStartSend();
                                                     }
                                                     else if (oldSelfCameraCount > 0 && _selfCameraCount == 0)
                                                     {
                                                         VideoStopSend();
                                                     }
                                                 }
                                             });
                    break;
                case EngineMessageType.AudioInputDeviceChanged:
                    if (_isReplay) break;
                    EngineLoop.RunInLoop(() =>
                                             {
                                                 var oldSelfMicCount = _selfMicCount;
                                                 _selfMicCount = TutorLiveEngineCenter.GetNumOfRecordingDevices();

                                                 // 保证RolePlay中途插麦能够开始说话
                                                 if (_isSelfRolePlaying && oldSelfMicCount == 0 && _selfMicCount > 0)
                                                 {
                                                     // Audio send is restarted only when the mic count
                                                     // goes from zero to some, so sending picks up the
                                                     // newly plugged device.
                                                     TutorLiveEngineCenter.AudioStopSend();
                                                     TutorLiveEngineCenter.AudioStartSend();
                                                 }
                                             });
                    break;
                case EngineMessageType.EngineConnected:
                    if (_isReplay) break;
                    EngineLoop.RunInLoop(() =>
                                             {
                                                 // On connect both counts are read fresh, but only a
                                                 // missing camera is acted on; audio send is left as
                                                 // is.
                                                 _selfCameraCount = TutorLiveEngineCenter.GetNumberOfCaptureDevices();
                                                 _selfMicCount = TutorLiveEngineCenter.GetNumOfRecordingDevices();

                                                 if (_isSelfRolePlaying && _selfCameraCount == 0)
                                                 {
                                                     // 如果角色扮演者没有相机，则停止发送
                                                     VideoStopSend();

                                                 }
                                             });
                    break;
            }
        }

        public void OnProtoMessage(ProtoMessage message)
        {
            // The proto is cast by command type. A mismatched proto type throws
            // InvalidCastException, while a null proto reaches handlers that return early on null.
            var proto = message.ProtoTuple.Proto;
            switch (message.CommandType)
            {
                case CommandType.SmallRoomSnapshot:
                    OnRoomSnapshot((RoomSnapshotProto)proto);
                    break;
                case CommandType.SmallStudentEnterResult:
                    OnStudentEnterResult((StudentEnterResultProto)proto);
                    break;
                case CommandType.SmallRoomInfo:
                    OnRoomInfo((RoomInfoProto)proto);
                    break;
                case CommandType.SmallPageState:
                    OnPageState((PageStateProto)proto);
                    break;
                case CommandType.SmallRolePlayState:
                    OnRolePlayState((RolePlayStateProto)proto);
                    break;
            }
        }

        /// <summary>
        /// A null or unavailable state hides the panel and stops audio polling but leaves users in
        /// their slots. For an available state, users are first removed from slots whose index is
        /// missing in the message, then each entry is applied. For example, with users in slots 0
        /// and 2 and entries for 1 and 2, slot 0 is emptied, slot 1 gets its user and slot 2 is
        /// updated or replaced.
        /// </summary>
        private void OnRolePlayState(RolePlayStateProto proto)
        {
            if (proto == null || !proto.Available)
            {
                ShowRolePlay = false;
                UnRegUpdateAudioIndicatorVisibility();
            }
            else
            {
                ShowRolePlay = true;
                RegUpdateAudioIndicatorVisibility();
                var indexesWithUsers = new HashSet<int>(proto.Item.Select(p => p.Index));

                // Removal only resets items in place and never adds to or removes from the
                // collection, so enumerating this lazy query while removing is allowed.
                var rolePlayItemsWithoutUser = RolePlayItems.Where(p => !indexesWithUsers.Contains(p.Index));

                foreach (var rolePlayItem in rolePlayItemsWithoutUser)
                {
                    RemoveRolePlayUser(rolePlayItem);
                }

                foreach (var item in proto.Item)
                {
                    UpdateRolePlayUserEntry(item.User, item.Index);
                }
            }
        }

        private void OnPageState(PageStateProto proto)
        {
            if (proto == null) return;

            // Slots are rebuilt only when the page id changes, so repeated states for the same
            // page keep the slots and only refresh users. The zones come from the keynote's
            // current section rather than from this message.
            var pageId = proto.PageId;
            if (pageId != _currentPageId)
            {
                var rolePlayZone = (_keynoteAware.CurrentSection as SectionProto)?.RolePlayZone;
                UpdateRolePlayZone(rolePlayZone);
                // The id is stored even when the section has no zones, in which case the previous
                // slots stay in use for this page.
                _currentPageId = pageId;
            }

            OnRolePlayState(proto.RolePlayState);
        }

        private void OnRoomInfo(RoomInfoProto proto)
        {
            if (proto == null) return;

            // Each entry point unwraps one nested proto, and a null at any level stops the chain.
            OnPageState(proto.PageState);
        }

        private void OnStudentEnterResult(StudentEnterResultProto proto)
        {
            if (proto == null) return;

            OnRoomInfo(proto.RoomInfo);
        }

        public void OnRoomSnapshot(RoomSnapshotProto proto)
        {
            // Only snapshots flagged Reset are applied here.
            if (proto.Reset)
            {
                UpdateRoomSnapshot(proto);
            }
        }

        private void UpdateRoomSnapshot(RoomSnapshotProto proto)
        {
            if (proto == null) return;

            // Occupied slots are cleared with ResetUserInfo directly, not through
            // RemoveRolePlayUser. No StopSend, StopReceive or toast is issued, and
            // RolePlayingCount is not recomputed at this step.
            foreach (var p in RolePlayItems.Where(p => p.IsUserSet))
            {
                p.ResetUserInfo();
            }

            OnRoomInfo(proto.RoomInfo);
        }

        private void RegUpdateAudioIndicatorVisibility()
        {
            // Called on every available role-play state. It is undone on an unavailable state,
            // when all users are removed, on Reset and on Cleanup.
            TimerCenter.Add200MsElapsedHandler(UpdateAudioIndicatorVisibilities);
        }

        private void UnRegUpdateAudioIndicatorVisibility()
        {
            TimerCenter.Remove200MsElapsedHandler(UpdateAudioIndicatorVisibilities);
        }

        /// <summary>
        /// Runs on each 200 ms tick and marshals to the UI thread. Only occupied slots without a
        /// capture device get a speaking flag from audio levels. The local student's slot in a live
        /// class reads the mic input level, and any other slot reads that user's output level.
        /// </summary>
        private void UpdateAudioIndicatorVisibilities(object source, ElapsedEventArgs elapsedEventArgs)
        {
            UIHelper.RunInUIThread(() =>
                                       {
                                           foreach (var item in RolePlayItems)
                                           {
                                               if (item.IsUserSet && !item.CaptureDeviceAvailable)
                                               {
                                                   // The user id is captured so a late callback can
                                                   // tell whether the slot has since been given to
                                                   // someone else.
                                                   var userId = item.UserId;
                                                   Action<uint> callback = level =>
                                                                                   {
                                                                                       // 休眠解头几百ms内有可能再次响应设置，增加检查条件item.CaptureDeviceAvailable
                                                                                       if (item == null || !item.IsUserSet || item.CaptureDeviceAvailable || userId != item.UserId)
                                                                                           return;
                                                                                       // Levels above 2 count as speaking: 3 gives true, 2
                                                                                       // gives false.
                                                                                       item.IsSpeaking = level > 2;
                                                                                   };

                                                   if (item.SelfRolePlaying && !_isReplay)
                                                   {
                                                       TutorLiveEngineCenter.GetSpeechInputLevel(callback);
                                                   }
                                                   else
                                                   {
                                                       // The third argument is true only in a live class.
                                                       TutorLiveEngineCenter.GetSpeechOutputLevel(userId, callback, !_isReplay);
                                                   }
                                               }
                                           }
                                       });
        }

        /// <summary>
        /// A null or empty zone list leaves the slots unchanged. Otherwise all users are removed
        /// first, so their streams stop, then one slot is created per zone and each zone is placed
        /// at its own Index. Indexes must cover 0 to Count-1; for example, zones indexed 2, 0, 1
        /// fill all three slots, and an index of 3 or more throws ArgumentOutOfRangeException.
        /// </summary>
        private void UpdateRolePlayZone(List<RolePlayZoneProto> rolePlayZone)
        {
            if (rolePlayZone == null || rolePlayZone.Count() == 0) return;

            RemoveAllRolePlayUsers();

            RolePlayItems.Clear();
            for (var i = 0; i < rolePlayZone.Count(); i++)
            {
                RolePlayItems.Add(new RolePlayItemBase(_isReplay));
            }
            foreach (var zone in rolePlayZone)
            {
                RolePlayItems[zone.Index].SetRolePlayZone(zone);
            }
        }

        private void UpdateRolePlayUserEntry(UserEntryProto user, int index)
        {
            // Entries for slots that do not exist are ignored.
            if (index < 0 || index >= RolePlayItems.Count) return;

            var rolePlayItem = RolePlayItems[index];

            if (user.UserId != rolePlayItem.UserId)
            {
                RemoveRolePlayUser(rolePlayItem);    // 保证旧的角色扮演者被remove
                AddRolePlayUser(user, rolePlayItem);   // UID不同则认为是新用户，更换显示和视频
            }
            else
            {
                // Same user: only the displayed info is refreshed, and streams are left running.
                rolePlayItem.UpdateCurrentUserInfo(user);
            }
        }

        private void RemoveAllRolePlayUsers()
        {
            // This also stops audio polling, so a later available state must register it again.
            UnRegUpdateAudioIndicatorVisibility();

            foreach (var rolePlayItem in RolePlayItems)
            {
                RemoveRolePlayUser(rolePlayItem);
            }

            // Each removal already recounts. This sets the count to zero explicitly after the
            // loop.
            RolePlayingCount = 0;
        }

        private void RolePlayItemsInSeeking()
        {
            foreach (var p in RolePlayItems.Where(p => p.IsUserSet))
            {
                p.InSeeking = true;
                // StopReceive uses the play variants in replay, so playback of each occupied slot
                // pauses during the seek.
                StopReceive(p.UserId);
            }
        }

        private void RolePlayItemsNotSeeking()
        {
            foreach (var p in RolePlayItems.Where(p => p.IsUserSet))
            {
                p.InSeeking = false;
                // Streams are stopped again after the seek. The snapshot applied next in
                // OnReplayMessage decides which users are shown.
                StopReceive(p.UserId);
            }
        }

        private void AddRolePlayUser(UserEntryProto user, RolePlayItemBase rolePlayItem)
        {
            // The count and self flag are computed after NewUserInfo so they include this slot.
            var selfRolePlaying = user.UserId == _selfUserId;
            rolePlayItem.NewUserInfo(user, selfRolePlaying);
            RolePlayingCount = RolePlayItems.Count(p => p.IsUserSet);
            _isSelfRolePlaying = RolePlayItems.Any(p => p.UserId == _selfUserId);

            // In a live class the local student starts capture and send and sees a toast. Any
            // other user, or the local student in replay, has their stream received or played.
            if (!_isReplay && selfRolePlaying)
            {
                StartSend();
                _toastService.ShowToast(SelfStartRolePlayToastText, true);
            }
            else
            {
                StartReceive(user.UserId);
            }
        }

        private void RemoveRolePlayUser(RolePlayItemBase rolePlayItem)
        {
            // An empty slot has no stream to stop, so nothing happens.
            if (!rolePlayItem.IsUserSet) return;

            var selfRolePlaying = rolePlayItem.UserId == _selfUserId; // 角色扮演者就是自己
            // Streams are stopped while UserId is still set, because ResetUserInfo below is
            // followed by recounting and the id would otherwise be needed after the reset.
            if (!_isReplay && selfRolePlaying)
            {
                StopSend();
                _toastService.ShowToast(SelfEndRolePlayToastText, true);
            }
            else
            {
                StopReceive(rolePlayItem.UserId);
            }

            rolePlayItem.ResetUserInfo();
            RolePlayingCount = RolePlayItems.Count(p => p.IsUserSet);
            _isSelfRolePlaying = RolePlayItems.Any(p => p.UserId == _selfUserId);
        }

        private void StartReceive(int senderId)
        {
            // Replay uses the play calls and a live class uses the receive calls. Both handle HD
            // video plus audio for the sender.
            if (_isReplay)
            {
                TutorLiveEngineCenter.VideoStartPlay(senderId, StreamType.kStreamTypeHD);
                CommonLogger.Info($"replay start receive roleplay video, senderId: {senderId}");
                TutorLiveEngineCenter.AudioStartPlay(senderId);
            }
            else
            {
                TutorLiveEngineCenter.VideoStartReceive(senderId, StreamType.kStreamTypeHD);
                CommonLogger.Info($"start receive video, senderId: {senderId}");
                TutorLiveEngineCenter.AudioStartReceive(senderId);
            }
        }

        private void StopReceive(int senderId)
        {
            if (_isReplay)
            {
                TutorLiveEngineCenter.VideoStopPlay(senderId, StreamType.kStreamTypeHD);
                CommonLogger.Info($"replay stop receive roleplay video, senderId: {senderId}");
                TutorLiveEngineCenter.AudioStopPlay(senderId);
            }
            else
            {
                TutorLiveEngineCenter.VideoStopReceive(senderId, StreamType.kStreamTypeHD);
                CommonLogger.Info($"stop receive roleplay video, senderId: {senderId}");
                TutorLiveEngineCenter.AudioStopReceive(senderId);
            }
        }

        private void StartSend()
        {
            VideoStartSend();

            TutorLiveEngineCenter.AudioStartSend();
        }

        private void StopSend()
        {
            VideoStopSend();

            TutorLiveEngineCenter.AudioStopSend();
        }

        private void VideoStartSend()
        {
            CommonLogger.Info($"RolePlay VideoStartSend, userId: {_selfUserId}");

            // Capture is started before sending, and VideoStopSend reverses this by stopping the
            // send before the capture.
            TutorLiveEngineCenter.VideoStartCapture();
            TutorLiveEngineCenter.VideoStartSend(StreamType.kStreamTypeHD);
        }

        private void VideoStopSend()
        {
            CommonLogger.Info($"RolePlay VideoStopSend, userId: {_selfUserId}");

            TutorLiveEngineCenter.VideoStopSend(StreamType.kStreamTypeHD);
            TutorLiveEngineCenter.VideoStopCapture();
        }

        #region 公开方法

        /// <summary>
        /// Stops polling, removes every user so their streams stop, hides the panel, clears the
        /// self flag and resets the page id. The slots remain in the collection until the next page
        /// change rebuilds them.
        /// </summary>
        public override void Reset()
        {
            UnRegUpdateAudioIndicatorVisibility();
            RemoveAllRolePlayUsers();
            ShowRolePlay = false;
            _isSelfRolePlaying = false;
            _currentPageId = -1;
            base.Reset();
        }

        public override void Cleanup()
        {
            // Only the timer handler is removed here; users and their streams are left as they
            // are.
            UnRegUpdateAudioIndicatorVisibility();
            base.Cleanup();
        }
        #endregion
    }
}
