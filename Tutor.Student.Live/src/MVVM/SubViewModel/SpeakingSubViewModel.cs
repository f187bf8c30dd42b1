/*
 * Runs a read-aloud card for a live or replayed class. Every room-level protocol message is
 * narrowed down to a speaking state, which goes to live or replay handling. In live mode a Started
 * card first asks the server for an existing score and starts a new recording only when the reply
 * is 404. StartRecord builds a SpeakingEvaluator whose callbacks run on the UI thread, begin
 * evaluation and submit the result; the submit reply fills Score, StarCount and IsGraded. The
 * callbacks all share _speakingCardId and _speakingState and compare against them to drop results
 * that belong to an earlier card.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Ioc;
using Tutor.EngineWrapper;
using Tutor.Foundation.File.Simple;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Proto.Interface;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Foundation.Proto.Lark;
using Tutor.Foundation.Service;
using Tutor.Foundation.Util;
using Tutor.Logic.API;
using Tutor.Logic.API.Base;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Logic.RealTimeLog;
using Tutor.Logic.ViewModel;
using Tutor.Student.Audio;
using Tutor.Student.MVVM.Interface;
using CommonProto = Tutor.Foundation.Proto.CommonProto;

using EngineManager = Tutor.Logic.Live.EngineManager;
namespace Tutor.Student.MVVM.SubViewModel
{
    public class SpeakingSubViewModel : TutorViewModelBase, IProtoMessageHandler, IReplayPlayerMessageHandler, IEngineMessageHandler
    {
        #region callback

        /// <summary>
        /// Used as the OK action of the error box shown when the score lookup fails with any status
        /// other than 404.
        /// </summary>
        public Action ReconnectAction { get; set; } = null;
        /// <summary>
        /// Invoked in live mode when a card turns Showed, and in replay when a shown card appears
        /// on a section other than the last one shown.
        /// </summary>
        public Action ShowSpeakingCardAction { get; set; } = null;

        #endregion

        #region Private Fields

        /// <summary>
        /// The current recorder, or null. It is set to null when a run ends, fails or is cancelled,
        /// and callbacks compare its CardId with _speakingCardId to drop stale results.
        /// </summary>
        private SpeakingEvaluator _speakingEvaluator;
        /// <summary>
        /// Reset to true by each StartRecord and cleared by OnSpeakLevel once voice is detected. If
        /// it is still true when a zero-star score arrives, the student is asked to speak up.
        /// </summary>
        private bool _isSpeakingVoiceTooLow = true;
        private readonly int _teamId;
        /// <summary>
        /// The last live state a student applied. It is used to skip exact repeats and is read by
        /// the evaluator and API callbacks. Reset clears it.
        /// </summary>
        private CommonProto.SpeakingStateProto _speakingState;
        private long _speakingCardId;
        /// <summary>
        /// Bell id of the pending tip sound, or null, so OnBellPlayEnded reacts only to that bell
        /// and not to the star sound.
        /// </summary>
        private int? _recordTipId;
        /// <summary>
        /// Id of the section whose replay card was last shown; -1 when no card is shown, so the
        /// card is shown again after it is hidden.
        /// </summary>
        private int _preSectionId = -1;

        /// <summary>
        /// Only one score lookup is kept; a new request cleans up the previous one first.
        /// </summary>
        private GetSpeakingScoreApi _getSpeakingScoreApi;
        private readonly IEpisodeService _episodeService;
        private readonly IMessageBoxService _messageBoxService;
        private readonly IUserRoleService _userRoleService;
        private readonly IKeynoteAware _keynoteAware;

        private bool _withInspiring;
        private bool _isSpeaking;
        private bool _tipVoicePlayEnd;
        private bool _isUploading;
        private uint _speakingLevel;
        private bool _speakingCardShowed;
        private int _starCount;
        private int _score;
        private string _tipsText;
        private string _speakingText;
        private bool _isGraded;
        private bool _needAnimation;
        #endregion


        public bool WithInspiring
        {
            get => _withInspiring;
            set => Set(() => WithInspiring, ref _withInspiring, value);
        }

        public bool IsSpeaking
        {
            get => _isSpeaking;
            // Any real change of IsSpeaking, in either direction, clears IsUploading before the
            // new value is stored, so upload state never outlives a speaking phase.
            set
            {
                if (_isSpeaking != value)
                {
                    IsUploading = false;
                }
                Set(() => IsSpeaking, ref _isSpeaking, value);
            }
        }

        public bool TipVoicePlayEnd
        {
            get => _tipVoicePlayEnd;
            set => Set(() => TipVoicePlayEnd, ref _tipVoicePlayEnd, value);
        }

        public bool IsUploading
        {
            get => _isUploading;
            set => Set(() => IsUploading, ref _isUploading, value);
        }

        public uint SpeakingLevel
        {
            get => _speakingLevel;
            set => Set(() => SpeakingLevel, ref _speakingLevel, value);
        }

        public bool SpeakingShowed
        {
            get => _speakingCardShowed;
            set => Set(() => SpeakingShowed, ref _speakingCardShowed, value);
        }

        public int StarCount
        {
            get => _starCount;
            set => Set(() => StarCount, ref _starCount, value);
        }

        public int Score
        {
            get => _score;
            set => Set(() => Score, ref _score, value);
        }

        public string TipsText
        {
            get => _tipsText;
            set => Set(() => TipsText, ref _tipsText, value);
        }

        public string SpeakingText
        {
            get => _speakingText;
            set => Set(() => SpeakingText, ref _speakingText, value);
        }

        public bool IsGraded
        {
            get => _isGraded;
            set => Set(() => IsGraded, ref _isGraded, value);
        }

        public bool NeedAnimation
        {
            get => _needAnimation;
            set => Set(() => NeedAnimation, ref _needAnimation, value);
        }

        /// <summary>
        /// teamId is later passed to both the evaluator and the score submission.
        /// </summary>
        public SpeakingSubViewModel(IEpisodeService episodeService, IMessageBoxService messageBoxService, IUserRoleService userRoleService, IKeynoteAware keynoteAware, int teamId)
        {
            _episodeService = episodeService;
            _messageBoxService = messageBoxService;
            _userRoleService = userRoleService;
            _keynoteAware = keynoteAware;
            _teamId = teamId;
            TipsText = "请在听到'嘀'的一声后开始跟读";
        }

        /// <summary>
        /// The recorder is set up before the tip sound plays; evaluation itself begins only when
        /// the evaluator calls OnSpeakingEvaluateStart.
        /// </summary>
        private void StartSpeaking()
        {
            StartRecord();
            PlayTipVoice();
        }

        /// <summary>
        /// Plays a resource sound through the live engine and keeps its bell id so the end event
        /// can set TipVoicePlayEnd. With no engine or no playout device it returns early, which
        /// leaves TipVoicePlayEnd false and _recordTipId unchanged.
        /// </summary>
        private void PlayTipVoice()
        {
            TipVoicePlayEnd = false;
            int count = 0;
            ConcurrentEngineTuple liveEngineTuple = EngineManager.LiveEngineTuple;
            if (liveEngineTuple == null)
            {
                return;
            }
            liveEngineTuple.GetNumOfPlayoutDevices(ref count);
            if (count <= 0)
            {
                return;
            }
            string speakingTipPath = Path.Combine(FileHelper.GetTutorResourceFolder(), "di.mp3");
            uint recordId = 0;
            liveEngineTuple.StartPlayingBell(speakingTipPath, ref recordId);
            // The engine returns a uint id; it is stored as an int to match the int bell id that
            // BellPlayEnded messages carry.
            _recordTipId = (int)recordId;
        }

        /// <summary>
        /// Uses the same playback path as PlayTipVoice but does not keep the bell id, so its end
        /// event is ignored. The file name embeds the count: for example, 2 stars plays ben2.mp3.
        /// The only caller passes 1 to 3.
        /// </summary>
        private void PlayStarAnimationVoice(int starCount)
        {
            int count = 0;
            ConcurrentEngineTuple liveEngineTuple = EngineManager.LiveEngineTuple;
            if (liveEngineTuple == null)
            {
                return;
            }
            liveEngineTuple.GetNumOfPlayoutDevices(ref count);
            if (count <= 0)
            {
                return;
            }
            string speakingTipPath = Path.Combine(FileHelper.GetTutorResourceFolder(), $"ben{starCount}.mp3");
            uint recordId = 0;
            liveEngineTuple.StartPlayingBell(speakingTipPath, ref recordId);
        }

        public void OnBellPlayEnded(int bellId)
        {
            // A null _recordTipId never equals an int, so bells that end while no tip is pending
            // are ignored.
            if (_recordTipId != bellId)
            {
                return;
            }
            _recordTipId = null;
            TipVoicePlayEnd = true;
        }

        /// <summary>
        /// Asks whether the current card already has a score. If it does, the score is shown
        /// without animation; a 404 starts a fresh recording; any other API error is logged and
        /// shows the reconnect box. cardIdCopy holds the id at request time, so log entries name
        /// the card that was asked about even if _speakingCardId changes before the reply.
        /// </summary>
        private void RequestSpeakingScore()
        {
            long cardIdCopy = _speakingCardId;
            _getSpeakingScoreApi?.Cleanup();
            _getSpeakingScoreApi = new GetSpeakingScoreApi(_speakingCardId)
            {
                CompleteHandler = s =>
                {
                    LarkDelegates.SendEntry("speaking/SpeakingScoreExists", new Dictionary<string, string> { { "cardId", s.SpeakingCardId.ToString() } });
                    IsSpeaking = false;
                    IsGraded = true;
                    NeedAnimation = false;
                    Score = (int)s.RewardScore;
                    StarCount = s.StarCount;
                },
                ErrorHandler = m =>
                {
                    // Only ApiErrorMessage errors get a reaction; other message types pass through
                    // silently.
                    if (m is ApiErrorMessage messge)
                    {
                        if ((int)messge.StatusCode == 404)
                        {
                            LarkDelegates.SendEntry("speaking/SpeakingScoreNotExists", new Dictionary<string, string> { { "cardId", cardIdCopy.ToString() } });
                            IsGraded = false;
                            StartSpeaking();
                            return;
                        }
                        LarkDelegates.SendEntry("speaking/OnRequestSpeakingScoreFail", new Dictionary<string, string> { { "cardId", cardIdCopy.ToString() } }, null, LarkLogLevel.Error);
                        _messageBoxService.ShowMessageBox("发现未知错误，请重连教室", "", "", "", null, ReconnectAction, TutorMessageBoxType.Ok, TutorMessageBoxPriority.High);
                    }
                }
            };
            _getSpeakingScoreApi.StartRequest();
        }

        /// <summary>
        /// Only BellPlayEnded is handled; its Data is read as the int bell id.
        /// </summary>
        public void OnEngineMessage(EngineMessage message)
        {
            switch (message.Type)
            {
                case EngineMessageType.BellPlayEnded:
                    OnBellPlayEnded((int)message.Data);
                    break;
            }
        }

        #region 课堂状态消息处理

        /// <summary>
        /// Each handled type ends at a speaking state. Enter results and snapshots go through room
        /// info, room info goes through page state, and page state goes through its speaking state.
        /// Messages without a proto are dropped.
        /// </summary>
        public void OnProtoMessage(ProtoMessage message)
        {
            if (message.ProtoTuple.Proto is null)
            {
                return;
            }

            switch (message.CommandType)
            {
                case CommandType.SmallStudentEnterResult:
                case CommandType.LargeStudentEnterResult:
                    // A student enter result also carries room config. It is applied first, so
                    // WithInspiring is set before the speaking state is processed.
                    OnStudentEnterResult(message.ProtoTuple.Proto as IStudentEnterResultProto);
                    break;
                case CommandType.LargeMentorEnterResult:
                    OnMentorEnterResult(message.ProtoTuple.Proto as MentorEnterResultProto);
                    break;
                case CommandType.LargeRoomInfo:
                case CommandType.SmallRoomInfo:
                    OnRoomInfo(message.ProtoTuple.Proto as IRoomInfoProto);
                    break;
                case CommandType.LargePageState:
                case CommandType.SmallPageState:
                    OnPageState(message.ProtoTuple.Proto as IPageStateProto);
                    break;
                case CommandType.SpeakingState:
                    OnSpeakingState(message.ProtoTuple.Proto as SpeakingStateProto);
                    break;
                case CommandType.LargeRoomSnapshot:
                    OnRoomSnapshot(message.ProtoTuple.Proto as RoomSnapshotProto);
                    break;
                case CommandType.SmallRoomSnapshot:
                    OnRoomSnapshot(message.ProtoTuple.Proto as Tutor.Foundation.Proto.SmallProto.RoomSnapshotProto);
                    break;
            }
        }

        private void OnStudentEnterResult(IStudentEnterResultProto proto)
        {
            // The as cast yields null for any other config type, and OnRoomConfig then returns
            // without changes.
            OnRoomConfig(proto.RoomConfig as RoomConfigProto);
            OnRoomInfo(proto.RoomInfo);
        }

        private void OnMentorEnterResult(MentorEnterResultProto proto)
        {
            OnRoomInfo(proto.RoomInfo);
        }

        private void OnRoomConfig(RoomConfigProto proto)
        {
            if (proto?.SpeakingCardConfig is null)
            {
                return;
            }
            WithInspiring = proto.SpeakingCardConfig.UserInspiringOn;
        }

        private void OnRoomInfo(IRoomInfoProto proto)
        {
            if (proto is null)
            {
                return;
            }
            OnPageState(proto.PageStateProto);
        }

        private void OnPageState(IPageStateProto proto)
        {
            if (proto is null)
            {
                return;
            }
            OnSpeakingState(proto.SpeakingState);
        }

        /// <summary>
        /// The single entry point for speaking state from every source. Null is ignored, and
        /// IsReplay chooses replay or live handling.
        /// </summary>
        public void OnSpeakingState(CommonProto.SpeakingStateProto proto)
        {
            if (proto is null)
            {
                return;
            }
            if (_episodeService.IsReplay)
            {
                OnReplaySpeakingState(proto);
            }
            else
            {
                OnLiveSpeakingState(proto);
            }
        }

        /// <summary>
        /// Mentors only mirror visibility and text and never record. For students, exact repeats
        /// are skipped and then the status decides. Started requests the score, which may start a
        /// recording; Showed cancels recording, clears the grade and shows the card; Ended and
        /// NoSpeakingCard stop recording.
        /// </summary>
        public void OnLiveSpeakingState(CommonProto.SpeakingStateProto proto)
        {
            Tutor.Foundation.Proto.Interface.ISpeakingSection speakingSection = _keynoteAware.CurrentSection as ISpeakingSection;
            if (_userRoleService.IsMentor)
            {
                SpeakingShowed = proto.Status == CommonProto.SpeakingCardStatus.Showed || proto.Status == CommonProto.SpeakingCardStatus.Started;
                SpeakingText = speakingSection?.SpeakingText;
                return;
            }

            // Skipping a repeat of the same card, status and availability keeps a re-sent Started
            // from requesting the score or restarting recording twice. A change in any one of the
            // three counts as a new state.
            if (_speakingState is not null && _speakingState.CardId == proto.CardId && _speakingState.Status == proto.Status && _speakingState.Available == proto.Available)
            {
                return;
            }
            _speakingState = proto;
            SpeakingShowed = proto.Status == CommonProto.SpeakingCardStatus.Showed || proto.Status == CommonProto.SpeakingCardStatus.Started;

            // With no speaking section current, the state is stored but no card logic runs, and
            // _speakingCardId keeps its old value.
            if (speakingSection is null)
            {
                return;
            }

            bool hasCardIdChanged = _speakingCardId != proto.CardId;
            _speakingCardId = proto.CardId;
            if (hasCardIdChanged)
            {
                // -1 marks a new card with no stars yet; a repeated card keeps its last star
                // count.
                StarCount = -1;
            }
            SpeakingText = speakingSection.SpeakingText;
            // The tip must play again for each new state, so the flag is reset here; only the tip
            // bell's end event sets it again.
            TipVoicePlayEnd = false;
            if (proto.Status == CommonProto.SpeakingCardStatus.Started)
            {
                RequestSpeakingScore();
                return;
            }

            if (proto.Status == CommonProto.SpeakingCardStatus.Showed)
            {
                CancelRecord();
                IsGraded = false;
                ShowSpeakingCardAction?.Invoke();
                return;
            }

            if (proto.Status == CommonProto.SpeakingCardStatus.Ended || proto.Status == CommonProto.SpeakingCardStatus.NoSpeakingCard)
            {
                // Passing false makes StopRecord also clear IsSpeaking. If no evaluator exists
                // while speaking, StopRecord fetches the score instead.
                StopRecord(false);
            }
        }

        /// <summary>
        /// Replay never records; it only mirrors the card and invokes the show callback once per
        /// shown section. For example, section 5 shown invokes it and stores 5; another state on
        /// section 5 skips it; a hidden card stores -1; shown again invokes it again.
        /// </summary>
        public void OnReplaySpeakingState(CommonProto.SpeakingStateProto proto)
        {
            if (_keynoteAware.CurrentSection is not Tutor.Foundation.Proto.Interface.ISpeakingSection speakingSection)
            {
                return;
            }
            SpeakingShowed = proto.Status == CommonProto.SpeakingCardStatus.Showed || proto.Status == CommonProto.SpeakingCardStatus.Started;
            SpeakingText = speakingSection.SpeakingText;

            if (_preSectionId != speakingSection.Id && SpeakingText != null && SpeakingShowed)
            {
                ShowSpeakingCardAction?.Invoke();
            }
            _preSectionId = SpeakingText != null && SpeakingShowed ? speakingSection.Id : -1;
        }

        /// <summary>
        /// Only snapshots with Reset set rebuild speaking state; other snapshots are ignored here.
        /// </summary>
        public void OnRoomSnapshot(RoomSnapshotProto proto)
        {
            if (proto.Reset)
            {
                UpdateRoomSnapshot(proto);
            }
        }

        public void OnRoomSnapshot(Tutor.Foundation.Proto.SmallProto.RoomSnapshotProto proto)
        {
            if (proto.Reset)
            {
                UpdateRoomSnapshot(proto);
            }
        }

        /// <summary>
        /// There are two overloads because the large and small snapshot protos are separate types;
        /// both go through OnRoomInfo.
        /// </summary>
        private void UpdateRoomSnapshot(RoomSnapshotProto proto)
        {
            if (proto is null)
            {
                return;
            }
            OnRoomInfo(proto.RoomInfo);
        }

        private void UpdateRoomSnapshot(Tutor.Foundation.Proto.SmallProto.RoomSnapshotProto proto)
        {
            if (proto is null)
            {
                return;
            }
            OnRoomInfo(proto.RoomInfo);
        }

        #endregion

        #region 语音评测回调

        /// <summary>
        /// Evaluator callbacks marshal to the UI thread. The start is ignored if the evaluator was
        /// replaced or cleared, if it belongs to another card, or if the card is no longer Started.
        /// </summary>
        private void OnSpeakingEvaluateStart()
        {
            UIHelper.RunInUIThread(() =>
            {
                if (_speakingEvaluator?.CardId != _speakingCardId || _speakingState.Status != SpeakingCardStatus.Started)
                {
                    return;
                }
                IsSpeaking = true;
                _speakingEvaluator.Start(SpeakingText);
            });
        }

        /// <summary>
        /// Acts only while speaking and drops the evaluator. If the card changed or ended, it logs
        /// and gives up. Otherwise it shows a box whose OK restarts recording.
        /// </summary>
        private void OnSpeakingEvaluateFail()
        {
            UIHelper.RunInUIThread(() =>
            {
                if (!IsSpeaking)
                {
                    return;
                }
                long? speakingCardId = _speakingEvaluator?.CardId;
                _speakingEvaluator = null;

                if (speakingCardId != _speakingCardId || _speakingState.Status == SpeakingCardStatus.NoSpeakingCard || _speakingState.Status == SpeakingCardStatus.Ended)
                {
                    LarkDelegates.SendEntry("speaking/YieldEvaluate", new Dictionary<string, string> { { "cardId", speakingCardId.ToString() } });
                    return;
                }

                _messageBoxService.ShowMessageBox(
                    content: "跟读录音上传失败，请重读",
                    leftBtnContent: "",
                    rightBtnContent: "",
                    leftBtnAction: null,
                    rightBtnAction: () =>
                    {
                        // Checked again at click time, since state can move on while the box is
                        // open. A card switch, a non-Started status, speaking stopped, or an
                        // upload in progress each cancel the retry.
                        if (speakingCardId != _speakingCardId || _speakingState.Status != SpeakingCardStatus.Started || !IsSpeaking || IsUploading)
                        {
                            LarkDelegates.SendEntry("speaking/YieldEvaluate", new Dictionary<string, string> { { "cardId", speakingCardId.ToString() } });
                            return;
                        }
                        // The evaluator is already null, so with IsSpeaking cleared StartRecord
                        // skips its cancel step.
                        IsSpeaking = false;
                        StartSpeaking();
                    },
                    type: TutorMessageBoxType.Ok,
                    priority: TutorMessageBoxPriority.High);
            });
        }

        /// <summary>
        /// Submits the evaluator's result. The evaluator is dropped first, and a result for a card
        /// that is no longer current is discarded. IsUploading stays raised until the submit error
        /// handler clears it or IsSpeaking changes.
        /// </summary>
        private void OnSpeakingEvaluateEnd(double score, string audioId, string audioUrl, long audioDuration, SubmitType submitType)
        {
            UIHelper.RunInUIThread(() =>
            {
                long? speakingCardId = _speakingEvaluator?.CardId;
                _speakingEvaluator = null;
                if (speakingCardId != _speakingCardId)
                {
                    return;
                }
                IsUploading = true;
                SubmitSpeakingScoreApi api = new(_speakingCardId, score, _teamId, audioId, submitType)
                {
                    CompleteHandler = OnSubmitSpeakingScoreComplete,
                    ErrorHandler = msg => OnSubmitSpeakingScoreError(msg, speakingCardId.Value),
                };
                AddToCleanupList(api);
                api.StartPost();
            });
        }

        private void OnStartRecordingMicrophoneFail()
        {
            UIHelper.RunInUIThread(() =>
            {
                IsSpeaking = false;
                _speakingEvaluator = null;
                _messageBoxService.ShowMessageBox("录音初始化失败，请检查麦克风设备", type: TutorMessageBoxType.Ok, priority: TutorMessageBoxPriority.High);
            });
        }

        /// <summary>
        /// The level is shown only while speaking; the product of level and VAD decides whether
        /// voice was heard. For example, level 3 with VAD 1 gives 3, which is above 1, so voice
        /// counts as heard; level 1 with VAD 1 gives 1, which does not; VAD 0 always gives 0.
        /// </summary>
        private void OnSpeakLevel(object sender, SpeakLevelEventArgs e)
        {
            UIHelper.RunInUIThread(() =>
            {
                uint level = e.Level;
                int vad = e.VAD;
                if (IsSpeaking)
                {
                    if (level * vad > 1)
                    {
                        _isSpeakingVoiceTooLow = false;
                    }
                    SpeakingLevel = (uint)(level);
                }
            });
        }

        #endregion

        #region 语音评测 API 回调

        /// <summary>
        /// The reply applies only to the current card. For that card IsSpeaking is always cleared,
        /// but the grade is shown only while the card is still Started.
        /// </summary>
        private void OnSubmitSpeakingScoreComplete(SpeakingScoreVo speakingScore)
        {
            RealTimeLogger.LogEvent("/debug/speaking/SubmitScoreComplete", new Dictionary<string, string> { { "cardId", speakingScore.SpeakingCardId.ToString() } }, null, RealTimeLogLevel.Info, Logger.CommonLogger);
            LarkDelegates.SendEntry("speaking/YieldSubmitScore", new Dictionary<string, string> { { "cardId", speakingScore.SpeakingCardId.ToString() }, { "score", speakingScore.Score.ToString() }, { "starCount", speakingScore.StarCount.ToString() } });
            if (_speakingCardId == speakingScore.SpeakingCardId)
            {
                IsSpeaking = false;
                if (_speakingState.Status != SpeakingCardStatus.Started)
                {
                    return;
                }
                IsGraded = true;
                NeedAnimation = true;
                Score = (int)speakingScore.RewardScore;
                StarCount = speakingScore.StarCount;
                // Values outside 1 to 3, such as 0 or the -1 reset value, send no dialog and play
                // no sound.
                if (StarCount > 0 && StarCount <= 3)
                {
                    SendH5DialogMessage(Score, StarCount);
                    PlayStarAnimationVoice(StarCount);
                }
                // Zero stars with no detected voice shows a hint instead of treating the answer as
                // simply wrong.
                if (_isSpeakingVoiceTooLow && StarCount == 0)
                {
                    _messageBoxService.ShowMessageBox("没有听到你的声音，请靠近麦克风或大声一点");
                }
            }
        }

        /// <summary>
        /// IsUploading is cleared first so a later retry click can pass its check. For a stale or
        /// ended card the error is only logged. A 409 Conflict shows no prompt; any other error
        /// offers a retry under the same click-time checks as OnSpeakingEvaluateFail.
        /// </summary>
        private void OnSubmitSpeakingScoreError(ApiErrorMessage msg, long cardId)
        {
            LarkDelegates.SendEntry("speaking/OnSubmitScoreFail", new Dictionary<string, string> { { "cardId", cardId.ToString() }, { "errorMessage", msg.ErrorMessage } }, null, LarkLogLevel.Error);
            Logger.CommonLogger.Error($"speaking submit score failed. {msg}");
            IsUploading = false;

            if (cardId != _speakingCardId || _speakingState.Status == SpeakingCardStatus.NoSpeakingCard || _speakingState.Status == SpeakingCardStatus.Ended)
            {
                LarkDelegates.SendEntry("speaking/YieldSubmitScore", new Dictionary<string, string> { { "cardId", cardId.ToString() } });
                return;
            }

            if (msg.StatusCode == System.Net.HttpStatusCode.Conflict)
            {
                return;
            }

            _messageBoxService.ShowMessageBox(
                content: "跟读录音上传失败，请重读",
                leftBtnContent: "",
                rightBtnContent: "",
                leftBtnAction: null,
                rightBtnAction: () =>
                {
                    if (cardId != _speakingCardId || _speakingState.Status != SpeakingCardStatus.Started || !IsSpeaking || IsUploading)
                    {
                        LarkDelegates.SendEntry("speaking/YieldSubmitScore", new Dictionary<string, string> { { "cardId", cardId.ToString() } });
                        return;
                    }
                    IsSpeaking = false;
                    StartSpeaking();
                },
                type: TutorMessageBoxType.Ok,
                priority: TutorMessageBoxPriority.High);
        }

        #endregion

        #region SendH5DialogMessage
        /// <summary>
        /// Only foreign-speaking episodes in live mode get the dialog. The URL carries the reward
        /// score as the coin count plus the star count and is broadcast through Messenger.
        /// </summary>
        private void SendH5DialogMessage(int coinCount, int starCount)
        {
            if (_episodeService.EpisodeDetail.LiveCategory != EpisodeLiveCategory.ForeignSpeaking || _episodeService.IsReplay)
            {
                return;
            }
            H5DialogMessage message = new H5DialogMessage()
            {
                Path = Tutor.Logic.URL.UrlFactory.FormatForeignSpeakingH5DialogUrl(coinCount, starCount)
            };
            Messenger.Default.Send(message);
        }
        #endregion


        /// <summary>
        /// Admins never record. Any previous run is cancelled first, so at most one evaluator
        /// exists. Connect only prepares the evaluator; evaluation starts later through the
        /// OnEvaluateStart callback.
        /// </summary>
        public void StartRecord()
        {
            if (_userRoleService.IsAdmin)
            {
                return;
            }
            _isSpeakingVoiceTooLow = true;
            if (IsSpeaking || _speakingEvaluator != null)
            {
                CancelRecord();
            }
            _speakingEvaluator = new SpeakingEvaluator
            {
                CardId = _speakingCardId,
                EpisodeId = _episodeService.EpisodeDetail.Id,
                UserId = SimpleIoc.Default.GetInstance<IUserInfoService>().User.Id,
                TeamId = _teamId,
                OnEvaluateStart = OnSpeakingEvaluateStart,
                OnEvaluateFail = OnSpeakingEvaluateFail,
                OnEvaluateEnd = OnSpeakingEvaluateEnd,
                OnStartRecordingMicrophoneFail = OnStartRecordingMicrophoneFail,
            };
            _speakingEvaluator.OnSpeakLevel += OnSpeakLevel;
            _speakingEvaluator.Connect();
        }

        /// <summary>
        /// After this call, callbacks from the dropped evaluator find a null or mismatched
        /// evaluator and return early.
        /// </summary>
        public void CancelRecord()
        {
            IsSpeaking = false;
            _speakingEvaluator?.ForceStop();
            _speakingEvaluator = null;
        }

        /// <summary>
        /// Does nothing unless speaking. If the evaluator is gone while speaking, it asks the
        /// server for the score instead. When isUploadingClick is true, IsSpeaking stays set; when
        /// it is false, the stop is logged as ended by the teacher.
        /// </summary>
        public void StopRecord(bool isUploadingClick = false)
        {
            if (!IsSpeaking)
            {
                return;
            }
            if (_speakingEvaluator == null)
            {
                RequestSpeakingScore();
                return;
            }
            // With isUploadingClick false, the IsSpeaking change below clears IsUploading again,
            // because the IsSpeaking setter resets it.
            IsUploading = true;
            _speakingEvaluator.NormalStop();
            if (!isUploadingClick)
            {
                IsSpeaking = false;
                LarkDelegates.SendEntry("speaking/TeacherEndSpeaking", new Dictionary<string, string> { { "cardId", _speakingCardId.ToString() } });
            }
        }

        /// <summary>
        /// Only SeekFinished is handled.
        /// </summary>
        public void OnReplayMessage(ReplayPlayerMessage message)
        {
            switch (message.MessageType)
            {
                case ReplayPlayerMessageType.SeekFinished:
                    OnSeekFinished(message);
                    break;
            }
        }

        public void OnSeekFinished(ReplayPlayerMessage message)
        {
            var simulateRoom = message.SimulateRoom;
            // The snapshot is fetched by reflection on a method named ResultRoomSnapShot; if that
            // method is absent, proto is null and neither branch runs. Unlike OnRoomSnapshot, this
            // path does not check Reset.
            object proto = simulateRoom.GetType().GetMethod("ResultRoomSnapShot")?.Invoke(simulateRoom, null);
            if (proto is RoomSnapshotProto tempProto1)
            {
                UpdateRoomSnapshot(tempProto1);
            }

            if (proto is Tutor.Foundation.Proto.SmallProto.RoomSnapshotProto tempProto2)
            {
                UpdateRoomSnapshot(tempProto2);
            }
        }

        /// <summary>
        /// Clearing _speakingState makes the next live state count as new. _speakingCardId and any
        /// recording are left as they are.
        /// </summary>
        public override void Reset()
        {
            _speakingState = null;
            _recordTipId = null;
            base.Reset();
        }

        /// <summary>
        /// Cancels a pending score lookup and any recording before the base cleanup runs.
        /// </summary>
        public override void Cleanup()
        {
            _getSpeakingScoreApi?.Cleanup();
            _getSpeakingScoreApi = null;
            CancelRecord();
            base.Cleanup();
        }
    }
}
