/*
 * Drives the student's read-aloud widget in a live or replayed class. It follows page and widget
 * state from incoming proto messages, runs a SpeakingEvaluator recording, submits the resulting
 * score and exposes bindable flags for the view. Room info, enter results and reset snapshots all
 * lead to OnPageState, which re-reads the current page's widget configs and then passes each
 * widget state to OnWidgetState. When a student enters StartSpeaking, the server is first asked
 * for an existing score, and only a 404 leads to StartSpeaking: it shows the widget, connects an
 * evaluator and plays a tip bell whose end turns on IndicateRecording. Evaluator and API callbacks
 * run on the UI thread and compare their card id with _speakingCardId, so results for a card that
 * has since changed are dropped.
 */
using System;
using System.Collections.Generic;
using System.Net;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Proto.Interface;
using Tutor.Foundation.Proto.Lark;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Foundation.Proto.SmallProto;
using Tutor.Foundation.Service;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.API;
using Tutor.Logic.API.Base;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;
using Tutor.Student.Audio;
using Tutor.Student.MVVM.Interface;
using Tutor.Foundation.File.Simple;
using File = System.IO.File;
using Path = System.IO.Path;

namespace Tutor.Student.MVVM.SubViewModel
{
    public class XiaoSpeakingSubViewModel : TutorViewModelBase, IProtoMessageHandler, IReplayPlayerMessageHandler,
        IEngineMessageHandler
    {
        /// <summary>
        /// Evaluator for the current attempt, or null when none is running. It is set in
        /// StartRecord and cleared by CancelRecord and by the evaluator callbacks; a callback that
        /// finds it null reads a null card id, which never equals _speakingCardId.
        /// </summary>
        private SpeakingEvaluator _speakingEvaluator;

        private readonly int _teamId;
        
        /// <summary>
        /// Last widget state received. Most callbacks re-check it against StartSpeaking to decide
        /// whether their result still applies.
        /// </summary>
        private XiaoSpeakingWidgetState _speakingStatus;
        
        private string _speakingText;
        
        /// <summary>
        /// Card id from the latest widget state. Every async path compares against it, so a new
        /// card makes results still in flight for the old card stale.
        /// </summary>
        private long  _speakingCardId;
        
        /// <summary>
        /// Recomputed by OnPageState: set false, then set true by OnWidgetConfig when any widget
        /// config on the current page yields a speaking config.
        /// </summary>
        private bool _pageHasSpeaking;
        
        /// <summary>
        /// Set to -1 for a student when the card changes; server results in the range 0 to 3
        /// trigger the result dialog.
        /// </summary>
        private int _starCount = 0;
        
        /// <summary>
        /// Id returned by StartPlayingBell for the tip sound; OnBellPlayEnded acts only on a bell
        /// with this id.
        /// </summary>
        private int? _recordTipId;

        /// <summary>
        /// Timer start and duration from a live StartSpeaking state, or null in replay or without a
        /// timer; the countdown is started from them only when both have values.
        /// </summary>
        private long? _speakingStartTime;
        private int? _speakingDuration;

        public XiaoSpeakingWidgetState SpeakingStatus
        {
            get { return _speakingStatus; }
            // MvvmLight Set stores the value and raises PropertyChanged only when the value
            // differs.
            set { Set(() => SpeakingStatus, ref _speakingStatus, value); }
        }

        public Action ReconnectAction { get; set; }
        
        private readonly IEpisodeService _episodeService;
        private readonly IMessageBoxService _messageBoxService;
        private readonly IUserRoleService _userRoleService;
        private readonly IKeynoteAware _keynoteAware;

        private readonly ICountDownTimerService _countDownTimerService;
        
        private bool _inspiringOn;
        
        private bool _rankSupported;

        /// <summary>
        /// Only stores collaborators; teamId is sent with every score submission.
        /// </summary>
        public XiaoSpeakingSubViewModel(IEpisodeService episodeService, IMessageBoxService messageBoxService,
            IUserRoleService userRoleService, IKeynoteAware keynoteAware, ICountDownTimerService countDownTimerService,
            int teamId)
        {
            _episodeService = episodeService;
            _messageBoxService = messageBoxService;
            _userRoleService = userRoleService;
            _keynoteAware = keynoteAware;
            _teamId = teamId;

            _countDownTimerService = countDownTimerService;
        }

        private bool _indicateRecording;

        /// <summary>
        /// True only while the user should be speaking: OnBellPlayEnded copies IsRecording into it,
        /// and stopping, cancelling, requesting a score or playing the tip turns it off.
        /// </summary>
        public bool IndicateRecording
        {
            get { return _indicateRecording; }
            set { Set(() => IndicateRecording, ref _indicateRecording, value); }
        }

        private bool _isRecording;
        
        public bool IsRecording
        {
            get { return _isRecording; }
            set
            {
                // Any real change clears IsUploading, so OnSpeakingEvaluateEnd sets IsRecording
                // before IsUploading to keep the uploading flag.
                if (_isRecording != value)
                {
                    IsUploading = false;
                }
                Set(() => IsRecording, ref _isRecording, value);
            }
        }
        
        private bool _isUploading;

        public bool IsUploading
        {
            get { return _isUploading; }
            set{ Set(() => IsUploading , ref _isUploading, value); }
        }

        /// <summary>
        /// Reset to true at each StartRecord and cleared by OnSpeakLevel once speech is detected.
        /// Together with a zero-star result it shows the too-quiet message.
        /// </summary>
        private bool _isSpeakingVoiceTooLow = true;

        private uint _speakingLevel;

        public uint SpeakingLevel
        {
            get { return _speakingLevel; }
            set { Set(() => SpeakingLevel, ref _speakingLevel, value); }
        }
        
        private int _score;

        public int Score
        {
            get { return _score; }
            set { Set(() => Score, ref _score, value); }
        }

        private string _tipsText;

        public string TipsText
        {
            get { return _tipsText; }
            set { Set(() => TipsText, ref _tipsText, value); }
        }
        
        private bool _isGraded;

        public bool IsGraded
        {
            get { return _isGraded; }
            set { Set(() => IsGraded, ref _isGraded, value); }
        }
        
        private bool _showSpeaking;

        public bool ShowSpeaking
        {
            get { return _showSpeaking; }
            set { Set(() => ShowSpeaking, ref _showSpeaking, value); }
        }
        
        private int _preSectionId = -1;

        private RelayCommand _stopRecordingCommand;
        public RelayCommand StopRecordingCommand
        {
            get
            {
                // Created once on first access. It calls StopRecord(true), which stops the
                // evaluator but leaves IsRecording true until the evaluator reports its end.
                return _stopRecordingCommand ?? (_stopRecordingCommand = new RelayCommand(StopRecording));
            }
        }

        private void StopRecording()
        {
            StopRecord(true);
        }

        public void OnEngineMessage(EngineMessage message)
        {
            // Only BellPlayEnded is handled, and its Data is cast to int as the bell id.
            switch (message.Type)
            {
                case EngineMessageType.BellPlayEnded:
                    OnBellPlayEnded((int) message.Data);
                    break;
            }
        }

        public void OnProtoMessage(ProtoMessage message)
        {
            // A null message or proto is ignored. Large and Small variants share interfaces, so
            // each pair goes to the same handler.
            var data = message?.ProtoTuple.Proto;
            if (data == null) return;
            switch (message.CommandType)
            {
                case CommandType.SmallStudentEnterResult:
                case CommandType.LargeStudentEnterResult:
                    OnStudentEnterResult((IStudentEnterResultProto) data);
                    break;
                case CommandType.LargeMentorEnterResult:
                    OnMentorEnterResult((MentorEnterResultProto) data);
                    break;
                case CommandType.LargeRoomInfo:
                case CommandType.SmallRoomInfo:
                    OnRoomInfo((IRoomInfoProto) data);
                    break;
                case CommandType.LargePageState:
                case CommandType.SmallPageState:
                    OnPageState((IPageStateProto) data);
                    break;
                case CommandType.WidgetState:
                    OnWidgetState((WidgetStateProto) data);
                    break;
                case CommandType.LargeRoomSnapshot:
                case CommandType.SmallRoomSnapshot:
                    OnRoomSnapshot((IRoomSnapshotProto) data);
                    break;
            }
        }

        private void OnRoomSnapshot(IRoomSnapshotProto proto)
        {
            if (proto == null) return;
            // Only reset snapshots rebuild state here; a non-reset snapshot is ignored.
            if (proto.Reset)
            {
                UpdateRoomSnapshot(proto);
            }
        }

        private void UpdateRoomSnapshot(IRoomSnapshotProto proto)
        {
            if (proto == null) return;
            
            OnRoomInfo(proto.RoomInfo);
        }

        private void OnWidgetState(WidgetStateProto proto)
        {
            var data = proto.XiaoSpeakingWidgetState();
            if (data == null) return;
            // For a student this is false, even in StartSpeaking; the widget is shown later by
            // StartSpeaking, once the score request returns 404.
            ShowSpeaking = data.State == XiaoSpeakingWidgetState.StartSpeaking
                && (_episodeService.IsReplay || _userRoleService.IsMentor);
            // Stored before the switch so that CancelRecord, StopRecord and the score request
            // already see the new state.
            SpeakingStatus = data.State;
            var isCardChanged = _speakingCardId != data.CardId;
            _speakingCardId = data.CardId;
            // Example: a student on card 5 receives card 7, so isCardChanged is true and
            // _starCount becomes -1. Mentors and replay keep the old count.
            if ((!_episodeService.IsReplay && !_userRoleService.IsMentor && isCardChanged))
            {
                _starCount = -1;
            }
            
            switch (data.State)
            {
                case XiaoSpeakingWidgetState.WaitingSpeaking:
                    // Discards any running attempt without submitting it.
                    CancelRecord();
                    break;
                case XiaoSpeakingWidgetState.StartSpeaking:
                    // Mentors start the countdown at once. Students wait for the tip bell to end,
                    // or for an existing score, before it starts.
                    if (!_episodeService.IsReplay && data.Timer != null)
                    {
                        _speakingStartTime = data.Timer.StartTime;
                        _speakingDuration = data.Timer.Duration;
                        if (_userRoleService.IsMentor)
                        {
                            _countDownTimerService?.SetCountDownTimer(_speakingStartTime ?? 0, _speakingDuration ?? 0);
                        }
                    }
                    else
                    {
                        _speakingStartTime = null;
                        _speakingDuration = null;
                    }
                    // Returns at once for replay or a mentor. For a student it decides whether to
                    // show the existing score or start a new attempt.
                    RequestSpeakingScore();
                    break;
                case XiaoSpeakingWidgetState.ReadyShowSpeakingResult:
                case XiaoSpeakingWidgetState.FinishedSpeaking:
                    // A normal stop that is not a user click, so it uploads when an evaluator
                    // exists and records the teacher-ended entry.
                    StopRecord();
                    break;
            }
        }

        private void OnWidgetConfig(WidgetConfigProto proto)
        {
            // Configs that yield no speaking config are skipped. Any that does yields the settings
            // and marks the page as having speaking.
            var data = proto.XiaoSpeakingWidgetConfig();
            if (data == null) return;
            _inspiringOn = data.UserInspiringOn;
            _rankSupported = data.RankSupported;
            _speakingText = data.SpeakingText;
            _pageHasSpeaking = true;
        }
        
        private void OnPageState(IPageStateProto proto)
        {
            if (proto == null) return;
            // Cleared before scanning configs, so a page without a speaking widget ends up false.
            _pageHasSpeaking = false;
            // The page comes from the keynote-aware service, not from the proto, so the configs
            // are those of whatever page it reports as current.
            IPageProto currentPage = _keynoteAware.CurrentPage;
            if (currentPage != null)
            {
                foreach (var widgetConfig in currentPage.WidgetConfig)
                {
                    OnWidgetConfig(widgetConfig);
                }
            }
            
            if (!_pageHasSpeaking)
            {
                // With no speaking widget on the page, the visible flags are reset and the widget
                // states in the proto are not processed.
                ShowSpeaking = false;
                IndicateRecording = false;
                IsUploading = false;
                return;
            }

            // Configs are read before states, so _speakingText and the other settings are current
            // when a state starts a recording.
            foreach (var widgetState in proto.WidgetState)
            {
                OnWidgetState(widgetState);
            }
        }

        private void OnRoomInfo(IRoomInfoProto proto)
        {
            if (proto == null) return;
            OnPageState(proto.PageStateProto);
        }

        private void OnMentorEnterResult(MentorEnterResultProto proto)
        {
            OnRoomInfo(proto.RoomInfo);
        }

        private void OnStudentEnterResult(IStudentEnterResultProto proto)
        {
            OnRoomInfo(proto.RoomInfo);
        }

        public void OnReplayMessage(ReplayPlayerMessage message)
        {
            switch (message.MessageType)
            {
                case ReplayPlayerMessageType.SeekFinished:
                    OnSeekFinished(message);
                    break;
            }
        }

        private void OnSeekFinished(ReplayPlayerMessage message)
        {
            var room = message.SimulateRoom;
            // Looks up a public parameterless method with this name on the simulated room by
            // reflection; if it is missing, snapshot is null and neither branch runs.
            object snapshot = room.GetType().GetMethod("ResultRoomSnapShot")?.Invoke(room, null);
            {
                // The snapshot is tried against both the Large and the Small type. It goes
                // straight to UpdateRoomSnapshot, so its Reset flag is not checked.
                if (snapshot is Tutor.Foundation.Proto.LargeProto.RoomSnapshotProto p)
                {
                    UpdateRoomSnapshot(p);
                }
            }
            
            {
                if (snapshot is Tutor.Foundation.Proto.SmallProto.RoomSnapshotProto p)
                {
                    UpdateRoomSnapshot(p);
                }
            }
        }

        public void StartRecord()
        {
            // Admins never record.
            if (_userRoleService.IsAdmin)
            {
                return;
            }
            
            _isSpeakingVoiceTooLow = true;

            // A non-null evaluator means an earlier attempt is still connecting or running even
            // when IsRecording is false, so it is force-stopped first.
            if (IsRecording || _speakingEvaluator != null)
            {
                CancelRecord();
            }

            // The evaluator captures the card id as it is now, which later lets its callbacks
            // detect a card change. IsRecording is not set here; OnSpeakingEvaluateStart sets it
            // after Connect succeeds.
            _speakingEvaluator = new SpeakingEvaluator
            {
                CardId = _speakingCardId,
                EpisodeId = _episodeService.EpisodeDetail.Id,
                UserId = SimpleIoc.Default.GetInstance<IUserInfoService>().User.Id,
                OnEvaluateStart = OnSpeakingEvaluateStart,
                OnEvaluateFail = OnSpeakingEvaluateFail,
                OnEvaluateEnd = OnSpeakingEvaluateEnd,
                OnStartRecordingMicrophoneFail = OnStartRecordingMicrophoneFail,
            };

            _speakingEvaluator.OnSpeakLevel+=OnSpeakLevel;
            
            _speakingEvaluator.Connect();
        }

        public void CancelRecord()
        {
            IsRecording = false;
            IndicateRecording = false;
            IsUploading = false;
            // ForceStop runs before the field is cleared. Any callback that arrives afterwards
            // finds the field null, or IsRecording false, and does nothing.
            _speakingEvaluator?.ForceStop();
            _speakingEvaluator = null;
        }

        public void StopRecord(bool isUserClick = false)
        {
            // Replay and mentors have no recording to stop.
            if (_episodeService.IsReplay || _userRoleService.IsMentor)
            {
                return;
            }
            IndicateRecording = false;
            // Not recording means nothing to upload, so only the indicator is turned off.
            if (!IsRecording)
            {
                return;
            }

            // Recording without an evaluator cannot upload, so the server is asked for the score
            // instead.
            if (_speakingEvaluator == null)
            {
                RequestSpeakingScore();
                return;
            }
            // The uploading spinner appears only while the card is still in StartSpeaking.
            IsUploading = SpeakingStatus == XiaoSpeakingWidgetState.StartSpeaking;
            _speakingEvaluator.NormalStop();
            // A user click leaves IsRecording true until OnSpeakingEvaluateEnd. A state-driven
            // stop clears it here and sends a teacher-ended entry; clearing it also clears
            // IsUploading through the IsRecording setter.
            if (!isUserClick)
            {
                IsRecording = false;
                LarkDelegates.SendEntry("speaking/TeacherEndSpeaking", new Dictionary<string, string>
                {
                    {"cardId", _speakingCardId.ToString() }
                });
            }
        }

        private void OnSpeakLevel(object sender, SpeakLevelEventArgs e)
        {
            UIHelper.RunInUIThread(() =>
            {
                var level = e.Level;
                int vad = e.VAD;
                if (IsRecording)
                {
                    // Speech counts as loud enough when level times VAD exceeds 1. Example: level
                    // 2 with VAD 1 gives 2 and clears the too-quiet flag, while any level with VAD
                    // 0 gives 0.
                    if (level * vad > 1)
                    {
                        _isSpeakingVoiceTooLow = false;
                    }
                    SpeakingLevel = level;
                }
            });
        }

        private void OnStartRecordingMicrophoneFail()
        {
            UIHelper.RunInUIThread(() =>
            {
                // Drops the attempt and shows a highest-priority microphone error box with no
                // retry action.
                IsRecording = false;
                _speakingEvaluator = null;
                _messageBoxService.ShowMessageBox("录音初始化失败，请检查麦克风设备", "", "", "", null, null,
                    TutorMessageBoxType.Ok, TutorMessageBoxPriority.Highest);
            });
        }

        private void OnSpeakingEvaluateEnd(double score, string audioId, string audioUrl, long audioDuration, SubmitType submitType)
        {
            UIHelper.RunInUIThread(() =>
            {
                // The card id is read before the field is cleared. If the evaluator was already
                // cleared or belongs to another card, the result is discarded.
                long? cardId = _speakingEvaluator?.CardId;
                _speakingEvaluator = null;
                if (cardId != _speakingCardId)
                    return;   
                
                IndicateRecording = false;
                IsRecording = false;
                IsUploading = SpeakingStatus == XiaoSpeakingWidgetState.StartSpeaking;
                // Posts the score and audio id with the team id. The error handler gets the full
                // result so that a retry can post the same data again.
                var submitScoreApi = new SubmitSpeakingScoreApi(_speakingCardId, score, _teamId, audioId, submitType)
                {
                    CompleteHandler = OnSubmitSpeakingScoreComplete,
                    ErrorHandler = msg => OnSubmitSpeakingScoreError(msg, cardId.Value, score, audioId, audioUrl, audioDuration, submitType)
                };
                AddToCleanupList(submitScoreApi);
                submitScoreApi.StartPost();
            });
        }

        private void OnSubmitSpeakingScoreError(ApiErrorMessage msg, long cardId, double score, string audioId, string audioUrl, long audioDuration, SubmitType submitType)
        {
            LarkDelegates.SendEntry("speaking/OnSubmitScoreFail", new Dictionary<string, string>
            {
                {"cardId", cardId.ToString() },
                {"errorMessage", msg.ErrorMessage },
            }, null, LarkLogLevel.Error);
            CommonLogger.Error($"speaking submit score failed. {msg}");
            IsUploading = false;
            // Gives up quietly when the card changed, the widget has moved on to results or
            // finished, or the server answers 409.
            if (cardId != _speakingCardId || SpeakingStatus == XiaoSpeakingWidgetState.ReadyShowSpeakingResult
                || SpeakingStatus == XiaoSpeakingWidgetState.FinishedSpeaking ||
                msg.StatusCode == HttpStatusCode.Conflict) // score already accept
            {
                LarkDelegates.SendEntry("speaking/YieldSubmitScore", 
                    new Dictionary<string, string> { { "cardId", cardId.ToString() } });
                return;
            }
            
            // Otherwise it offers a retry button. The retry re-checks card and state on the UI
            // thread, then posts the same score again; another failure comes back into this
            // method.
            _messageBoxService.ShowMessageBox("网络异常导致跟读获取结果失败", "", "", "重新获取", null, () =>
            {
                UIHelper.RunInUIThread(() =>
                {
                    if (cardId != _speakingCardId ||
                        SpeakingStatus != XiaoSpeakingWidgetState.StartSpeaking)
                    {
                        LarkDelegates.SendEntry("speaking/YieldSubmitScore", 
                            new Dictionary<string, string> { { "cardId", cardId.ToString() } });
                        return;
                    }
                    IndicateRecording = false;
                    IsRecording = false;
                    IsUploading = true;
                    var submitScoreApi = new SubmitSpeakingScoreApi(_speakingCardId, score, _teamId, audioId, submitType)
                    {
                        CompleteHandler = OnSubmitSpeakingScoreComplete,
                        ErrorHandler = errMsg => OnSubmitSpeakingScoreError(errMsg, cardId, score, audioId, audioUrl, audioDuration, submitType)
                    };
                    AddToCleanupList(submitScoreApi);
                    submitScoreApi.StartPost();
                });
            }, TutorMessageBoxType.Ok, TutorMessageBoxPriority.Highest);
        }

        private void OnSubmitSpeakingScoreComplete(SpeakingScoreVo speakingScore)
        {
            LarkDelegates.SendEntry("speaking/YieldSubmitScore", 
                new Dictionary<string, string>
                {
                    { "cardId", speakingScore.SpeakingCardId.ToString() },
                    { "score", speakingScore.Score.ToString() },
                    { "starCount", speakingScore.StarCount.ToString() },
                });
            // The entry is sent for every response, but only a response for the current card
            // changes state.
            if (_speakingCardId != speakingScore.SpeakingCardId) return;
            
            IsUploading = false;
            ShowSpeaking = false;
            // The widget is hidden in any case, but the score is applied only while still in
            // StartSpeaking.
            if (SpeakingStatus != XiaoSpeakingWidgetState.StartSpeaking) return;

            IsGraded = true;
            Score = (int)speakingScore.RewardScore;
            _starCount = speakingScore.StarCount;
            // Star counts from 0 to 3 open the result dialog; other values, such as -1, do not.
            if (_starCount >= 0 && _starCount <= 3)
            {
                SendH5DialogMessage(Score, _starCount);
            }

            // Zero stars while the too-quiet flag is still true shows a normal-priority hint to
            // speak louder.
            if (_isSpeakingVoiceTooLow && _starCount == 0)
            {
                _messageBoxService.ShowMessageBox("没有听到你的声音，请靠近麦克风或大声一点", "", "", "", null, null,
                    TutorMessageBoxType.Ok, TutorMessageBoxPriority.Normal);
            }
        }

        private void OnSpeakingEvaluateFail()
        {
            UIHelper.RunInUIThread(() =>
            {
                // A failure after CancelRecord or after a stop that cleared IsRecording is
                // ignored.
                if (!IsRecording) return;
                long? cardId = _speakingEvaluator?.CardId;
                _speakingEvaluator = null;
                // A stale card, or a widget that has moved on to results or finished, yields
                // quietly with only a tracking entry.
                if (cardId != _speakingCardId || SpeakingStatus == XiaoSpeakingWidgetState.ReadyShowSpeakingResult
                    || SpeakingStatus == XiaoSpeakingWidgetState.FinishedSpeaking)
                {
                    LarkDelegates.SendEntry("speaking/YieldEvaluate", 
                        new Dictionary<string, string> { { "cardId", cardId.ToString() } });
                    return;
                }

                IndicateRecording = false;
                IsRecording = false;
                _messageBoxService.ShowMessageBox("网络异常导致跟读提交失败", "", "", "再读一遍", null, () =>
                {
                    // The retry button starts a whole new attempt only if the same card is still
                    // in StartSpeaking and nothing is recording or uploading.
                    if (cardId != _speakingCardId || SpeakingStatus != XiaoSpeakingWidgetState.StartSpeaking
                        || IsRecording || IsUploading)
                    {
                        LarkDelegates.SendEntry("speaking/YieldEvaluate", 
                            new Dictionary<string, string> { { "cardId", cardId.ToString() } });
                        return;
                    }
                    IsRecording = false;
                    StartSpeaking();

                }, TutorMessageBoxType.Ok, TutorMessageBoxPriority.Highest);
            });
        }

        private void RequestSpeakingScore(bool needShowH5 = false)
        {
            // Replay and mentors never query or create scores.
            if (_episodeService.IsReplay || _userRoleService.IsMentor)
            {
                return;
            }
            
            // The card id is captured so that the error paths can compare the card this request
            // was for with the current one.
            long cardIdCopy = _speakingCardId;
            IndicateRecording = false;
            var speakingScoreApi = new GetSpeakingScoreApi(_speakingCardId)
            {
                CompleteHandler = s =>
                {
                    // An existing score applies only to the current card while it is still in
                    // StartSpeaking.
                    if (s.SpeakingCardId != _speakingCardId || SpeakingStatus != XiaoSpeakingWidgetState.StartSpeaking)
                    {
                        return;
                    }
                    LarkDelegates.SendEntry("speaking/SpeakingScoreExists", 
                        new Dictionary<string, string> { { "cardId", s.SpeakingCardId.ToString() } });
                    IsUploading = false;
                    IsRecording = false;
                    IsGraded = true;
                    Score = (int) s.RewardScore;
                    _starCount = s.StarCount;
                    ShowSpeaking = false;

                    // needShowH5 is true only for a retry from the error dialog, so a score found
                    // on the first request does not open the dialog.
                    if (_starCount >= 0 && _starCount <=3 && needShowH5)
                    {
                        SendH5DialogMessage(Score, _starCount);
                    }
                    
                    // The attempt is already graded and no bell will play, so the countdown starts
                    // here.
                    if (_speakingStartTime.HasValue && _speakingDuration.HasValue && !_episodeService.IsReplay)
                    {
                        _countDownTimerService?.SetCountDownTimer(_speakingStartTime ?? 0, _speakingDuration ?? 0);
                    }
                },
                ErrorHandler = m =>
                {
                    // Errors after the widget left StartSpeaking are ignored.
                    if (SpeakingStatus != XiaoSpeakingWidgetState.StartSpeaking)
                    {
                        return;
                    }
                    IsUploading = false;
                    if (m is ApiErrorMessage a)
                    {
                        // 404 means no score exists yet for this card, so the student starts
                        // reading.
                        if (a.StatusCode == HttpStatusCode.NotFound)
                        {
                            LarkDelegates.SendEntry("speaking/SpeakingScoreNotExists", 
                                new Dictionary<string, string> { { "cardId", cardIdCopy.ToString() } });
                            IsGraded = false;
                            StartSpeaking();
                            return;
                        }
                        LarkDelegates.SendEntry("speaking/OnRequestSpeakingScoreFail", 
                            new Dictionary<string, string> { { "cardId", cardIdCopy.ToString() } }, null, LarkLogLevel.Error);
                        // Other API errors offer a retry, which checks the captured card and state
                        // again and calls this method with needShowH5 true. Errors that are not
                        // ApiErrorMessage only clear IsUploading.
                        _messageBoxService.ShowMessageBox("网络异常导致获取跟读结果失败", "", "", "重新获取", null, () =>
                        {
                            if (cardIdCopy != _speakingCardId || SpeakingStatus != XiaoSpeakingWidgetState.StartSpeaking)
                            {
                                return;
                            }

                            RequestSpeakingScore(true);

                        }, TutorMessageBoxType.Ok, TutorMessageBoxPriority.Highest);
                    }
                },
            };
            speakingScoreApi.StartRequest();
            AddToCleanupList(speakingScoreApi);
        }

        /// <summary>
        /// The widget is shown first, then the evaluator connects, and the tip bell plays while it
        /// connects.
        /// </summary>
        private void StartSpeaking()
        {
            ShowSpeaking = true;
            StartRecord();
            PlayTipVoice();
        }

        private void PlayTipVoice()
        {
            IndicateRecording = false;
            // The bell plays only when the live engine exists and reports at least one playout
            // device. Otherwise _recordTipId is not updated, so IndicateRecording stays off and no
            // bell-end countdown follows.
            int playoutDevices = 0;
            var engine = EngineManager.LiveEngineTuple;
            if (engine == null)
                return;
            engine.GetNumOfPlayoutDevices(ref playoutDevices);
            if (playoutDevices <= 0)
                return;

            var filePath = Path.Combine(FileHelper.GetTutorResourceFolder(), "di.mp3");
            uint tipId = 0;
            engine.StartPlayingBell(filePath, ref tipId);
            // The uint id is stored as int so that it compares with the int bell id from the
            // engine message.
            _recordTipId = (int) tipId;
        }

        private void OnBellPlayEnded(int bellId)
        {
            // Only the end of the tip bell matters; other bells are ignored.
            if (_recordTipId != bellId)
                return;
            _recordTipId = null;
            // The indicator follows IsRecording, so it stays off if the evaluator has not started
            // yet.
            IndicateRecording = IsRecording;
            if (_speakingStartTime.HasValue && _speakingDuration.HasValue && !_episodeService.IsReplay)
            {
                _countDownTimerService?.SetCountDownTimer(_speakingStartTime ?? 0, _speakingDuration ?? 0);
            }
        }

        private void OnSpeakingEvaluateStart()
        {
            UIHelper.RunInUIThread(() =>
            {
                var innerCardId = _speakingEvaluator?.CardId;
                // A start from an evaluator that was cleared, from another card, or after the
                // state left StartSpeaking does not begin recording.
                if (innerCardId != _speakingCardId || SpeakingStatus != XiaoSpeakingWidgetState.StartSpeaking)
                    return;
                IsRecording = true;
                // Recording begins with the reference text taken from the page's speaking config.
                _speakingEvaluator.Start(_speakingText);
            });
        }

        private void SendH5DialogMessage(int coinCount, int starCount)
        {
            // The dialog is never sent in replay.
            if (_episodeService.IsReplay)
            {
                return;
            }
            
            H5DialogMessage message = new H5DialogMessage()
            {
                Type = H5DialogMessageType.Speaking,
                Data = new Tuple<int, int>(starCount, _inspiringOn ? coinCount : -1)
            };
            Messenger.Default.Send(message);
        }
    }
}
