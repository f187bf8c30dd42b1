/*
 * Tracks whether the teacher is in the room and the class has started, derives the pre-class mask
 * from that, starts or stops teacher audio when presence changes, and polls the teacher's speech
 * level. The constructor reads the teacher and the episode times from the IEpisodeService
 * registered in SimpleIoc, so that service must hold EpisodeDetail before construction. Level
 * polling begins only after the replay player reports initialization and ends in Cleanup. Reset
 * and the BackToHomePage command frame a window where TeacherInRoom always re-notifies.
 */
using System;
using System.Timers;
using GalaSoft.MvvmLight.Ioc;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Service;
using Tutor.Foundation.Util;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;
using Tutor.Student.MVVM.Interface;

namespace Tutor.Student.MVVM.SubViewModel
{
    public class TutorialStatusSubViewModel : TutorViewModelBase,
        IProtoMessageHandler, IClassStatusAware, IReplayPlayerMessageHandler
    {
        /// <summary>
        /// Selects the play or the receive audio calls, and is passed inverted as the last argument
        /// of the level query.
        /// </summary>
        private readonly bool _isReplay;
        private readonly int _teacherId;
        /// <summary>
        /// True from Reset until a BackToHomePage command.
        /// </summary>
        private bool _inReset;

        public TutorialStatusSubViewModel(bool isReplay)
        {
            _isReplay = isReplay;

            var episodeDetail = SimpleIoc.Default.GetInstance<IEpisodeService>().EpisodeDetail;

            _teacherId = episodeDetail.Teacher.Id;
            TeacherName = episodeDetail.Teacher.Nickname;
            EpisodeStartTime = episodeDetail.StartTime;
            EpisodeEndTime = episodeDetail.EndTime;

            // Replay treats the class as started, so the mask then depends only on the exercise
            // state and teacher presence.
            if (isReplay)
            {
                ClassStarted = true;
            }
        }

        //
        // local field, dependency properties
        //

        /// <summary>
        /// 房间开始时间
        /// </summary>
        private DateTime _episodeStartTime;
        public DateTime EpisodeStartTime
        {
            get => _episodeStartTime;
            set => Set(() => EpisodeStartTime, ref _episodeStartTime, value);
        }

        /// <summary>
        /// 房间结束时间
        /// </summary>
        private DateTime _episodeEndTime;
        public DateTime EpisodeEndTime
        {
            get => _episodeEndTime;
            set => Set(() => EpisodeEndTime, ref _episodeEndTime, value);
        }

        private long _classElapsedTime;
        public long ClassElapsedTime
        {
            get => _classElapsedTime;
            set => Set(() => ClassElapsedTime, ref _classElapsedTime, value);
        }

        private bool _teacherInRoom;
        /// <summary>
        /// 老师是否在教室
        /// </summary>
        public bool TeacherInRoom
        {
            get => _teacherInRoom;
            // Audio is toggled only on a real change. Example: false to true starts audio, while
            // true to true does nothing. ShowPreClassMask is re-raised on every write.
            set
            {
                if (value != _teacherInRoom)
                {
                    if (value)
                    {
                        StartAudio();
                    }
                    else
                    {
                        StopAudio();
                    }
                }

                Set(() => TeacherInRoom, ref _teacherInRoom, value);
                RaisePropertyChanged(() => ShowPreClassMask);

                // Set raises nothing when the value is unchanged. During a reset the extra raise
                // makes bindings re-read even when the same value is written.
                if (_inReset)
                {
                    RaisePropertyChanged(() => TeacherInRoom);
                }
            }
        }

        private string _teacherName;
        public string TeacherName
        {
            get => _teacherName;
            set => Set(() => TeacherName, ref _teacherName, value);
        }

        private bool _classStarted;
        public bool ClassStarted
        {
            get => _classStarted;
            set
            {
                Set(() => ClassStarted, ref _classStarted, value);
                RaisePropertyChanged(() => ShowPreClassMask);
            }
        }

        private uint _teacherInputLevel;
        public uint TeacherInputLevel
        {
            get => _teacherInputLevel;
            set => Set(() => TeacherInputLevel, ref _teacherInputLevel, value);
        }

        private bool _inExercise;
        public bool InExercise
        {
            get => _inExercise;
            set
            {
                Set(() => InExercise, ref _inExercise, value);
                RaisePropertyChanged(() => ShowPreClassMask);
            }
        }

        #region Mask

        /// <summary>
        /// An exercise always hides the mask. Otherwise the mask shows until the class has started
        /// and the teacher is present. Example: started, teacher absent, no exercise gives true.
        /// </summary>
        public bool ShowPreClassMask => !InExercise && (!ClassStarted || !TeacherInRoom);

        #endregion

        #region IReplayPlayerMessageHandler

        public void OnReplayMessage(ReplayPlayerMessage message)
        {
            var messageType = message.MessageType;
            switch (messageType)
            {
                case ReplayPlayerMessageType.InitializeFinished:
                    OnReplayPlayerInit();
                    break;
            }
        }

        public void OnReplayPlayerInit()
        {
            RegTeacherInputTimer();
        }

        #endregion

        #region Teacher Input Timer
        /// <summary>
        /// 注册老师说话音量动态计时器
        /// </summary>
        public void RegTeacherInputTimer()
        {
            // UpdateTeacherInputLevel is called every 200 ms from the timer.
            TimerCenter.Add200MsElapsedHandler(UpdateTeacherInputLevel);
        }

        /// <summary>
        /// 注销老师说话音量动态计时器
        /// </summary>
        public void UnRegTeacherInputTimer()
        {
            TimerCenter.Remove200MsElapsedHandler(UpdateTeacherInputLevel);
        }

        private void StartAudio()
        {
            if (_isReplay)
            {
                TutorLiveEngineCenter.AudioStartPlay(_teacherId);
            }
            else
            {
                TutorLiveEngineCenter.AudioStartReceive(_teacherId);
            }
        }

        private void StopAudio()
        {
            if (_isReplay)
            {
                TutorLiveEngineCenter.AudioStopPlay(_teacherId);
            }
            else
            {
                TutorLiveEngineCenter.AudioStopReceive(_teacherId);
            }
        }

        /// <summary>
        /// 更新老师说话音量
        /// </summary>
        private void UpdateTeacherInputLevel(object source, ElapsedEventArgs elapsedEventArgs)
        {
            // The timer fires off the UI thread, so the update is marshalled before the property
            // is touched.
            UIHelper.RunInUIThread(() => { UpdateTeacherInputLevel(); });
        }

        /// <summary>
        /// 更新老师说话音量
        /// </summary>
        private void UpdateTeacherInputLevel()
        {
            Action<uint> setLevel = (l) =>
            {
                TeacherInputLevel = l;
            };
            // The engine reports the level through the callback, which sets the bound property.
            // The last argument is true for live and false for replay.
            TutorLiveEngineCenter.GetSpeechOutputLevel(_teacherId, setLevel, !_isReplay);
        }

        public override void Cleanup()
        {
            UnRegTeacherInputTimer();
        }
        #endregion

        #region IProtoMessageHandler

        public void OnProtoMessage(ProtoMessage message)
        {
            switch (message.CommandType)
            {
                case CommandType.BackToHomePage:
                    _inReset = false;
                    break;
            }
        }

        public override void Reset()
        {
            _inReset = true;
            // Writes the field directly, so no StopAudio and no notification happen here. A later
            // true write then counts as a change and starts audio.
            _teacherInRoom = false;

            base.Reset();
        }
        #endregion

    }
}
