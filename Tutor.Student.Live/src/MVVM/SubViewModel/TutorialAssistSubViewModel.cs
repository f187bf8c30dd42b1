/*
 * Decides whether the student receives the teacher's video, and polls microphone and teacher
 * speech levels for display. Three inputs (teacher camera available, teacher sending, student
 * closed the video) are combined by RefreshTeacherVideoStatus into IsReceiveVideo. The view model
 * listens to its own PropertyChanged, so each change of IsReceiveVideo starts or stops the HD
 * stream on the engine and sends the matching receive proto. Level polling uses 200 ms timer
 * handlers that hop onto the UI thread. Each Reg method must be paired with its UnReg method, and
 * Cleanup calls both UnReg methods.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Timers;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using TutorEngineAdapter.sylafen;
using Tutor.Foundation.Const;
using Tutor.Foundation.Proto.TutorProto;
using Tutor.Foundation.Service;
using Tutor.Foundation.Util;
using Tutor.Logic.Live;
using Tutor.Logic.ViewModel;
using Tutor.Student.Model;

namespace Tutor.Student.MVVM.SubViewModel
{
    public sealed class TutorialAssistSubViewModel : TutorViewModelBase<TutorialRoomPageModel>, IDisposable
    {

        private readonly IUserInfoService _userInfoService;

        /// <summary>
        /// Shown by SwitchVideoButtonHint: the first while the teacher video is closed, the second
        /// while it is open.
        /// </summary>
        private const string OpenTeacherVideo = "点击查看老师视频";
        private const string CloseTeacherVideo = "点击关闭老师视频";

        public TutorialAssistSubViewModel(IDataModelProvider<TutorialRoomPageModel> vm) : base(vm)
        {
            _userInfoService = SimpleIoc.Default.GetInstance<IUserInfoService>();
            // This self-subscription is what turns IsReceiveVideo changes into stream start/stop
            // calls; Dispose removes it.
            PropertyChanged += OnIsReceiveVideoPropertyChanged;
        }

        #region Video

        private bool _isReceiveVideo;
        public bool IsReceiveVideo
        {
            get { return _isReceiveVideo; }
            // Set raises PropertyChanged only when the value differs, so assigning the current
            // value neither restarts nor stops reception.
            set { Set(() => IsReceiveVideo, ref _isReceiveVideo, value); }
        }

        private bool _teacherCameraAvailable;
        public bool TeacherCameraAvailable
        {
            get { return _teacherCameraAvailable; }
            set
            {
                Set(() => TeacherCameraAvailable, ref _teacherCameraAvailable, value);
                RefreshTeacherVideoStatus();
            }
        }

        public int TeacherId { get { return DataModel.EpisodeDetail.Teacher.Id; } }
        public int CaptureRendererId { get { return 256; } }

        private bool _teacherVideoSending;
        public bool TeacherVideoSending
        {
            get { return _teacherVideoSending; }
            set
            {
                Set(() => TeacherVideoSending, ref _teacherVideoSending, value);
                 // Written to the shared room model on every assignment, even when Set saw no
                 // change, before reception is recomputed.
                 DataModel.RoomInfo.TeacherVideoSending = value;
                RefreshTeacherVideoStatus();
            }
            
        }

        private bool _teacherVideoClosed;
        public bool TeacherVideoClosed
        {
            get { return _teacherVideoClosed; }
            set
            {
                Set(() => TeacherVideoClosed, ref _teacherVideoClosed, value);
                RefreshTeacherVideoStatus();
                // SwitchVideoButtonHint has no backing field, so its change must be raised by hand
                // whenever TeacherVideoClosed is assigned.
                RaisePropertyChanged(()=>SwitchVideoButtonHint);
            }
        }


        private bool _studentVideoClosed;
        public bool StudentVideoClosed
        {
            get { return _studentVideoClosed; }
            set { Set(() => StudentVideoClosed, ref _studentVideoClosed, value); }
        }


        public string SwitchVideoButtonHint
        {
            get { return TeacherVideoClosed ? OpenTeacherVideo : CloseTeacherVideo; }
        }


        /// <summary>
        /// Asks the engine for the teacher's HD stream, then sends StartReceiveProto with the
        /// current user as receiver and the teacher as target; StopReceiveVideo mirrors both steps
        /// in the same order.
        /// </summary>
        private void StartReceiveVideo()
        {
            TutorLiveEngineCenter.VideoStartReceive(DataModel.EpisodeDetail.Teacher.Id, StreamType.StreamHD);
            StartMediaRecevie(MediaType.MEDIATYPE_VIDEO, _userInfoService.User.Id, DataModel.EpisodeDetail.Teacher.Id);
        }

        private void StopReceiveVideo()
        {
            TutorLiveEngineCenter.VideoStopReceive(DataModel.EpisodeDetail.Teacher.Id, StreamType.StreamHD);
            StopMediaRecevie(MediaType.MEDIATYPE_VIDEO, _userInfoService.User.Id, DataModel.EpisodeDetail.Teacher.Id);
        }

        #endregion

        #region MicLevel
        private uint _micInputLevel;
        public uint MicInputLevel
        {
            get { return _micInputLevel; }
            set { Set(() => MicInputLevel, ref _micInputLevel, value); }
        }

        public void RegMicInputTimer()
        {
            TimerCenter.Add200MsElapsedHandler(UpdateMicInputLevel);
        }

        public void UnRegMicInputTimer()
        {
            TimerCenter.Remove200MsElapsedHandler(UpdateMicInputLevel);
        }

        private void UpdateMicInputLevel(object source, ElapsedEventArgs elapsedEventArgs)
        {
            // The timer fires off the UI thread, while the bound property must change on it, so
            // the parameterless overload is queued there.
            UIHelper.RunInUIThread(UpdateMicInputLevel);
        }

        /// <summary>
        /// 每隔200ms由TimerElapsed触发
        /// </summary>
        private void UpdateMicInputLevel()
        {
            // The engine delivers the level through the callback, which sets MicInputLevel and
            // notifies the view.
            TutorLiveEngineCenter.GetSpeechInputLevel(l => MicInputLevel = l);
        }
        #endregion

        #region TeacherLevel

        private uint _teacherInputLevel;
        public uint TeacherInputLevel
        {
            get { return _teacherInputLevel; }
            set { Set(() => TeacherInputLevel, ref _teacherInputLevel, value); }
        }

        public void RegTeacherInputTimer()
        {
            TimerCenter.Add200MsElapsedHandler(UpdateTeacherInputLevel);
        }

        public void UnRegTeacherInputTimer()
        {
            TimerCenter.Remove200MsElapsedHandler(UpdateTeacherInputLevel);
        }

        private void UpdateTeacherInputLevel(object source, ElapsedEventArgs elapsedEventArgs)
        {
            UIHelper.RunInUIThread(UpdateTeacherInputLevel);
        }

        /// <summary>
        /// 每隔200ms由TimerElapsed触发
        /// </summary>
        private void UpdateTeacherInputLevel()
        {
            var action = new Action<uint>(l => TeacherInputLevel = l);
            // Same pattern as the mic level, but the level read is the teacher's speech output.
            TutorLiveEngineCenter.GetSpeechOutputLevel(DataModel.EpisodeDetail.Teacher.Id, action, true);
        }
        #endregion

        #region Camera
        private int _cameraCount;
        public int CameraCount
        {
            get { return _cameraCount; }
            set { Set(() => CameraCount, ref _cameraCount, value); }
        }
        #endregion

        private RelayCommand<bool> _switchVideoCommand;
        public RelayCommand<bool> SwitchVideoCommand
        {
            // Created once on first access; the bool from the view becomes TeacherVideoClosed
            // directly, so true closes the video and false reopens it.
            get { return _switchVideoCommand ?? (_switchVideoCommand = new RelayCommand<bool>((check) => {TeacherVideoClosed = check;}, false)); }
        }

        #region VideoHandler

        public void RefreshTeacherVideoStatus()
        {
            // Example: camera available, teacher sending and not closed gives true; if the student
            // then closes the video, this becomes false and the handler stops reception.
            IsReceiveVideo = TeacherCameraAvailable && TeacherVideoSending && !TeacherVideoClosed;
        }

        public void StartMediaRecevie(MediaType type, int userId, int targetId)
        {
            LiveEngineHelper.SendProto<StartReceiveProto>(p =>
            {
                p.MediaType = (int)type;
                p.UserId = userId;
                p.TargetUserId = targetId;
            });
        }

        public void StopMediaRecevie(MediaType type, int userId, int targetId)
        {
            LiveEngineHelper.SendProto<StopReceiveProto>(p =>
            {
                p.MediaType = (int)type;
                p.UserId = userId;
                p.TargetUserId = targetId;
            });
        }

        private void OnIsReceiveVideoPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            #region Check
            var name = args.PropertyName;
            // The property is matched by string literal, so renaming IsReceiveVideo without
            // updating this check would leave reception unchanged.
            if (name != "IsReceiveVideo")
                return;

            Logger.CommonLogger.Info("video: " + (IsReceiveVideo ? "On" : "Off"));
            #endregion

            // Only transitions reach here, because IsReceiveVideo is set through Set.
            if (IsReceiveVideo)
                StartReceiveVideo();
            else
                StopReceiveVideo();
        }
        #endregion

        public override void Cleanup()
        {
            // Removes both 200 ms handlers so the timer no longer calls back into this view model.
            UnRegMicInputTimer();
            UnRegTeacherInputTimer();
            base.Cleanup();
        }

        public override void Reset()
        {
            // Forcing false stops reception through the handler if it was on. The three inputs
            // stay as they were, so the next refresh from any of their setters can switch it back
            // on.
            IsReceiveVideo = false;
        }

        public void Dispose()
        {
            // Only detaches the self-subscription; the timer handlers are removed in Cleanup.
            PropertyChanged -= OnIsReceiveVideoPropertyChanged;
        }

        private ExerciseStatus _exerciseStatus;
        public ExerciseStatus ExerciseStatus
        {
            get { return _exerciseStatus; }
            set { Set(()=>ExerciseStatus,ref _exerciseStatus,value); }
        }
    }
}
