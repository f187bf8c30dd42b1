/*
 * Holds one participant tile's state and drives the live engine for it: the constructor fixes the
 * role (local sender or remote, live or replay, session type), and the Start and Stop methods turn
 * that role into engine calls. Replay tiles use the Play calls and live remote tiles use the
 * Receive calls. Video is touched only when ShouldInteractWithVideo holds; audio always is.
 * Starting also hooks a timer handler that copies the engine's speech level into MicLevel on the
 * UI thread. Cleanup removes that handler and stops streams for the same role, so it mirrors
 * StartSend for a live sender and StartReceive otherwise.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using Tutor.Foundation.Proto.SmallProto;
using Tutor.Foundation.Thread;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.Live;
using Tutor.Logic.ViewModel;
using TutorEngineAdapter.sylafen;

// ReSharper disable ExplicitCallerInfoArgument

namespace Tutor.Student.MVVM.Control
{
    public class StudentVideoDataModel : TutorRoomPageViewModel
    {
        #region Backend field

        private bool _videoCountdownFinished;
        /// <summary>
        /// Starts true in the constructor, so video is treated as available until MyCameraCount
        /// reports otherwise.
        /// </summary>
        private bool _senderCamaraAvailable;
        private string _nickname;
        private uint _micLevel;
        private int _myCameraCount;
        private string _avatarId;

        #endregion

        public StudentSessionType SessionType { get; set; }

        /// <summary>
        /// Only the LiveTestCameraConnect session gets a VideoDebugInfo sub view model; in other
        /// sessions it and SubViewModels stay unset.
        /// </summary>
        public StudentVideoDataModel(int senderId, string nickName, bool isSender, string avatorId, bool isReplay,
            StudentSessionType sessionType)
        {
            _senderCamaraAvailable = true;
            SenderId = senderId;
            Nickname = nickName;
            IsSender = isSender;
            IsReplay = isReplay;
            AvatarId = avatorId;
            SessionType = sessionType;
            if (SessionType == StudentSessionType.Video)
            {
                VideoDebugInfo = new VideoDebugInfoSubViewModel(senderId);
                SubViewModels = new List<GaldaVanViewModelBase>
                {
                    VideoDebugInfo
                };
            }
        }

        #region Front bindable field

        public VideoDebugInfoSubViewModel VideoDebugInfo { get; }

        public bool VideoCountdownFinished
        {
            get { return _videoCountdownFinished; }
            set { Set(() => VideoCountdownFinished, ref _videoCountdownFinished, value); }
        }

        public bool IsSender { get; }

        public bool SenderCameraAvailable
        {
            get { return _senderCamaraAvailable; }
            set { Set(() => SenderCameraAvailable, ref _senderCamaraAvailable, value); }
        }

        /// <summary>
        /// Both the session type and camera availability must allow video; for example,
        /// MyCameraCount of 0 makes this false even in a camera session.
        /// </summary>
        public bool ShouldInteractWithVideo
        {
            get { return ShouldShowVideo && SenderCameraAvailable; }
        }

        public bool ShouldShowVideo
        {
            get { return SessionType == StudentSessionType.Video; }
        }

        public bool IsReplay { get; }

        public string Nickname
        {
            get { return _nickname; }
            private set { Set(() => Nickname, ref _nickname, value); }
        }

        public uint MicLevel
        {
            get { return _micLevel; }
            set { Set(() => MicLevel, ref _micLevel, value); }
        }

        /// <summary>
        /// SenderCameraAvailable is derived here before the count is stored: 2 gives true, while 0
        /// or a negative count gives false.
        /// </summary>
        public int MyCameraCount
        {
            get { return _myCameraCount; }
            set
            {
                SenderCameraAvailable = value > 0;
                Set(() => MyCameraCount, ref _myCameraCount, value);
            }
        }

        public string AvatarId
        {
            get { return _avatarId; }
            set { Set(() => AvatarId, ref _avatarId, value); }
        }

        #endregion

        public int SenderId { get; }

        /// <summary>
        /// A replay plays the sender's video even for the local sender, whereas live mode returns
        /// early for the local sender, so that tile skips audio receive and the output level timer.
        /// </summary>
        public void StartReceive()
        {
            if (IsReplay)
            {
                if (ShouldInteractWithVideo)
                {
                    TutorLiveEngineCenter.VideoStartPlay(SenderId, StreamType.Video);
                }
            }
            else
            {
                if (IsSender)
                    return;
                if (ShouldInteractWithVideo)
                    TutorLiveEngineCenter.VideoStartReceive(SenderId, StreamType.Video);
            }
            StartReceiveAudio();
        }

        /// <summary>
        /// In live mode the local sender gets no audio receive, but the output level timer is still
        /// registered when this is called directly.
        /// </summary>
        public void StartReceiveAudio()
        {
            if (IsReplay)
            {
                TutorLiveEngineCenter.AudioStartPlay(SenderId);
            }
            else
            {
                if (!IsSender)
                {
                    TutorLiveEngineCenter.AudioStartReceive(SenderId);
                }
            }
            RegOutputSpeechTimer();
        }

        /// <summary>
        /// Stops streams only; the timer handler is removed by Cleanup, which calls this.
        /// </summary>
        public void StopReceive()
        {
            if (IsReplay)
            {
                if (ShouldInteractWithVideo)
                {
                    TutorLiveEngineCenter.VideoStopPlay(SenderId, StreamType.Video);
                }
                TutorLiveEngineCenter.AudioStopPlay(SenderId);
            }
            else
            {
                if (ShouldInteractWithVideo)
                {
                    TutorLiveEngineCenter.VideoStopReceive(SenderId, StreamType.Video);
                }
                TutorLiveEngineCenter.AudioStopReceive(SenderId);
            }
        }

        /// <summary>
        /// Capture is started before send; audio send and the input level timer run even when video
        /// is off.
        /// </summary>
        public void StartSend()
        {
            if (ShouldInteractWithVideo)
            {
                TutorLiveEngineCenter.VideoStartCapture();
                TutorLiveEngineCenter.VideoStartSend(StreamType.Video);
            }
            TutorLiveEngineCenter.AudioStartSend();
            RegInputSpeechTimer();
        }

        public void StopSend()
        {
            if (ShouldInteractWithVideo)
            {
                StopSendVideo();
            }
            TutorLiveEngineCenter.AudioStopSend();
        }

        /// <summary>
        /// Engine calls are queued onto EngineLoop, and a null engine tuple is skipped; a live
        /// local sender gets no spatial adjustment.
        /// </summary>
        public void SetAudioSpatialPosition(TutorEngineAdapter.sylafen.AudioSpatialPosition pos)
        {
            if (IsReplay)
            {
                EngineLoop.RunInLoop(() =>
                {
                    EngineManager.ReplayEngineTuple?.SetReplayVoiceAdjustParameters(SenderId, pos);
                });
            }
            else
            {
                if (!IsSender)
                {
                    EngineLoop.RunInLoop(() =>
                    {
                        EngineManager.LiveEngineTuple?.SetRxVoiceAdjustParameters(SenderId, pos);
                    });
                }
            }
        }

        /// <summary>
        /// Stops in reverse of StartSend's order: send first, then capture.
        /// </summary>
        public void StopSendVideo()
        {
            TutorLiveEngineCenter.VideoStopSend(StreamType.Video);
            TutorLiveEngineCenter.VideoStopCapture();
        }

        #region 处理语音输入

        private void RegInputSpeechTimer()
        {
            Tutor.Foundation.Util.TimerCenter.Add200MsElapsedHandler(UpdateInputSpeechLevel);
        }

        private void UpdateInputSpeechLevel(object source, ElapsedEventArgs elapsedEventArgs)
        {
            // The elapsed callback may arrive off the UI thread, so MicLevel, which raises binding
            // change notifications, is set through the UI thread.
            UIHelper.RunInUIThread(UpdateInputSpeechLevelFromEngine);
        }

        private void UpdateInputSpeechLevelFromEngine()
        {
            TutorLiveEngineCenter.GetSpeechInputLevel(l => { MicLevel = l; });
        }

        #endregion

        #region 处理语音输出

        private void RegOutputSpeechTimer()
        {
            Tutor.Foundation.Util.TimerCenter.Add200MsElapsedHandler(UpdateOutputSpeechLevel);
        }

        private void UpdateOutputSpeechLevel(object source, ElapsedEventArgs elapsedEventArgs)
        {
            UIHelper.RunInUIThread(UpdateOutputLevelFromEngine);
        }

        private void UpdateOutputLevelFromEngine()
        {
            Action<uint> action = l => { MicLevel = l; };
            // Reuses MicLevel for this remote sender's output level and passes whether the session
            // is live rather than replay.
            TutorLiveEngineCenter.GetSpeechOutputLevel(SenderId, action, !IsReplay);
        }

        #endregion

        #region Clean up

        /// <summary>
        /// The removed handler must match the one registered for this role; a method group equals
        /// the earlier one because delegate equality compares target and method.
        /// </summary>
        public override void Cleanup()
        {
            // Only a live local sender registered the input timer and started sending; every other
            // tile, including a replay of the sender, took the receive path.
            if (IsSender && !IsReplay)
            {
                Tutor.Foundation.Util.TimerCenter.Remove200MsElapsedHandler(UpdateInputSpeechLevel);
                StopSend();
            }
            else
            {
                Tutor.Foundation.Util.TimerCenter.Remove200MsElapsedHandler(UpdateOutputSpeechLevel);
                StopReceive();
            }
            base.Cleanup();
        }

        #endregion
    }
}
