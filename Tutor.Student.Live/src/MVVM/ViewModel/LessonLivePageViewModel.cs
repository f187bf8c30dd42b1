/*
 * Drives a student's live lesson page: it builds a LessonLiveUnitManager for the episode, keeps a
 * LessonRoomPageModel, and exposes bindable state plus four sub view models. Room protos reach it
 * in two ways. The unit manager's update callback delivers them directly, and the
 * LargeCommandDispatcher wraps them as UpdateMessages and feeds them through the same OnUpdate
 * path. The overridden OnCompleteMessage and OnUpdateMessage react to finished units and room
 * commands, mostly by changing the model or LiveAssist on the UI thread. Finished units form a
 * chain: keynote checksum, then keynote download and questions, then exercise, then answer rank. A
 * one-second TimerCenter handler counts class time; Cleanup stops it and destroys the engine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Tutor.EngineWrapper;
using Tutor.Foundation.Data.Engine;
using Tutor.Foundation.json;
using Tutor.Foundation.Proto.LectureProto;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Foundation.Thread;
using Tutor.Foundation.Util;
using Tutor.Foundation.XML;
using Tutor.Logic.Message;
using Tutor.Student.Logic.Model;
using Tutor.Student.Logic.Unit;
using Tutor.Student.Logic.UnitManager;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.SubViewModel;
using Tutor.Logic.ViewModel;

using RoomInfoProto = Tutor.Foundation.Proto.LectureProto.RoomInfoProto;
using MembershipProto = Tutor.Foundation.Proto.LectureProto.MembershipProto;
namespace Tutor.Student.MVVM.ViewModel
{
    class LessonLivePageViewModel : TutorViewModel, ILessonLiveAssistProvider
    {
        /// <summary>
        /// Used as the TimerCenter interval key and as the amount each tick adds to
        /// ClassElapsedTime, so both meanings change together; every AddElapsedHandler and
        /// RemoveElapsedHandler call must pass this same value to pair up.
        /// </summary>
        private const int _oneSecondTimeInterval = 1000;

        private string _episodeTitle;

        private int _userCount;

        private long _episodeStartTime;
        private long _episodeEndTime;

        private long _classElapsedTime;

        private int _userId;
        /// <summary>
        /// These two layout values are 1 and 2 while the assist panel is shown, and 3 and 4 once
        /// HideAssistCommand hides it.
        /// </summary>
        private int _keynoteAreaSpan;
        private int _hideAssistButtonColumn;
        private RelayCommand<bool> _hideAssistCommand;
        private double _volumeValue;

        private bool _isBanTabItemSelected;
        private bool _needDisplayRedPoint;

        public LessonLivePageViewModel(EpisodeDetailVO episode)
        {
            // These start values match the false branch of HideAssistCommand, so the page first
            // opens with the assist panel visible.
            _keynoteAreaSpan = 1;
            _hideAssistButtonColumn = 2;

            var unitManager =
                new LessonLiveUnitManager(episode);
            
            // Unit results return through these callbacks into this view model's Notify methods.
            unitManager.CompleteHandler = OnComplete;
            unitManager.ErrorHandler = OnError;
            unitManager.UpdateHandler = OnUpdate;

            // Every later UnitManager.Enter call in this class goes through this manager.
            this.UnitManager = unitManager;

            // The lecture room speaks the large-room commands: its protos come in as updates of this
            // view model, engine errors and events go to the page.
            unitManager.CommandDispatcher = new Tutor.Logic.Live.LargeCommandDispatcher(
                OnDispatchedProto,
                e => Messenger.Default.Send(e),
                m => Messenger.Default.Send(m));
            // The callback reads unitManager.CommandDispatcher at this point, so the dispatcher
            // has to be assigned on the line before; swapping the two would pass the callback no
            // dispatcher.
            unitManager.LiveEngineCallback = new Tutor.Logic.Live.TutorCallback(unitManager.CommandDispatcher, EngineType.Live, episode.Category);
         
            // DataModel has to exist before the translator, which receives it; the sub view models
            // get this view model and reach the model through it.
            this.DataModel = new LessonRoomPageModel { EpisodeDetail = episode };

            this.DataTranslator = new LessonLiveDataTranslator(this.DataModel);

            LiveAssist = new LessonAssistSubViewModel(this, false);
            PdfContent = new LessonPdfContentSubViewModel(this);
            Toolbar = new ToolbarSubViewModel(this);
            Canvas = new LessonCanvasSubViewModel(this);

            this.SubViewModels = new List<TutorSubViewModel>
                                     {
                                        LiveAssist,
                                        PdfContent,
                                        Toolbar,
                                        Canvas,
                                     };

            // The start and end times from the episode are copied into bindable properties;
            // ClassElapsedTime is tracked separately from room info and the timer.
            EpisodeStartTime = episode.StartTime;
            EpisodeEndTime = episode.EndTime;

            LiveAssist.TeacherName = episode.Teacher.Nickname;

            UserId = episode.Ticket.User.Id;
        }

        /// <summary>
        /// A proto of the room, as the update the unit path carries.
        /// </summary>
        private void OnDispatchedProto(ProtoMessage message)
        {
            // Builds a fresh, empty tuple for the command type; an unknown type yields null and
            // the proto is dropped. Copying the proto in gives OnUpdate the same Data1 shape that
            // unit updates carry.
            var tuple = Tutor.Foundation.Proto.ProtoTuple.FromProtoType((int)message.CommandType);
            if (tuple == null)
            {
                return;
            }
            tuple.Proto = message.ProtoTuple.Proto;
            OnUpdate(new UpdateMessage { CommandType = message.CommandType, Data1 = tuple });
        }

        private void OnError(BaseMessage message)
        {
            this.NotifyError(message);
        }

        private void OnComplete(BaseMessage message)
        {
            this.NotifyComplete(message);
        }

        private void OnUpdate(BaseMessage message)
        {
            // Messages that are not UpdateMessages go straight to NotifyUpdate. Update messages
            // without a ProtoTuple return here and are never forwarded.
            var updateMessage = message as UpdateMessage;
            if (updateMessage != null)
            {
                var protoTuple = updateMessage.Data1 as Tutor.Foundation.Proto.ProtoTuple;
                if (protoTuple == null)
                    return;
                var proto = protoTuple.Proto;
                switch (updateMessage.CommandType)
                {
                    case Tutor.Foundation.Proto.CommandType.LargeRoomInfo:
                        // Room info is applied on the UI thread because it sets bound LiveAssist
                        // properties and may start the timer.
                        UIHelper.RunInUIThread(
                            new Action<RoomInfoProto>(OnRoomInfo),
                            (RoomInfoProto)proto);
                        break;
                    case Tutor.Foundation.Proto.CommandType.LargeKeynoteInfo:
                        // Keynote-info and page-to commands only store the current page id on the
                        // model here, on the calling thread.
                        var gotoPageProto = (KeynoteInfoProto)proto;
                        var model = (LessonRoomPageModel)this.DataModel;
                        model.CurrentPageId = gotoPageProto.CurrentPageId;
                        break;
                    case Tutor.Foundation.Proto.CommandType.LargePageTo:
                        var nextPageProto = (PageToProto)proto;
                        ((LessonRoomPageModel)this.DataModel).CurrentPageId = nextPageProto.PageId;
                        break;
                }
            }
            // Each update that passed the tuple check is forwarded, whichever command it carries,
            // including types the switch ignores.
            this.NotifyUpdate(message);
        }

        public string EpisodeTitle
        {
            get { return _episodeTitle; }
            set { this.Set(() => EpisodeTitle, ref _episodeTitle, value); }
        }

        public int UserCount
        {
            get { return _userCount; }
            set { this.Set(() => UserCount, ref _userCount, value); }

        }

        public long EpisodeStartTime
        {
            get { return _episodeStartTime; }
            set { this.Set(() => EpisodeStartTime, ref _episodeStartTime, value); }
        }

        public long EpisodeEndTime
        {
            get { return _episodeEndTime; }
            set { this.Set(() => EpisodeEndTime, ref _episodeEndTime, value); }
        }

        public long ClassElapsedTime
        {
            get { return _classElapsedTime; }
            set { this.Set(() => ClassElapsedTime, ref _classElapsedTime, value); }
        }

        public int UserId
        {
            get { return _userId; }
            set { this.Set(() => UserId, ref _userId, value); }
        }

        public LessonAssistSubViewModel LiveAssist
        {
            get;
            private set;
        }

        public LessonPdfContentSubViewModel PdfContent
        {
            get;
            private set;
        }

        public ToolbarSubViewModel Toolbar
        {
            get;
            private set;
        }

        public LessonCanvasSubViewModel Canvas
        {
            get;
            private set;
        }

        public int KeynoteAreaSpan
        {
            get { return _keynoteAreaSpan; }
            set { this.Set(() => KeynoteAreaSpan, ref _keynoteAreaSpan, value); }
        }

        public int HideAssistButtonColumn
        {
            get { return _hideAssistButtonColumn; }
            set { this.Set(() => HideAssistButtonColumn, ref _hideAssistButtonColumn, value); }
        }

        public RelayCommand<bool> HideAssistCommand
        {
            get
            {
                // The command is created once and then reused. A true argument widens the keynote
                // area to span 3 and moves the button to column 4; false restores 1 and 2.
                return _hideAssistCommand ?? (_hideAssistCommand = new RelayCommand<bool>(
                                                                    check =>
                                                                        {
                                                                            if (check)
                                                                            {
                                                                                KeynoteAreaSpan = 3;
                                                                                HideAssistButtonColumn = 4;
                                                                            }
                                                                            else
                                                                            {
                                                                                KeynoteAreaSpan = 1;
                                                                                HideAssistButtonColumn = 2;
                                                                            }
                                                                        }));
            }
        }

        public double VolumeValue
        {
            get { return _volumeValue; }
            set { this.Set(() => VolumeValue, ref _volumeValue, value); }
        }

        public bool IsBanTabItemSelected
        {
            get { return _isBanTabItemSelected; }
            set { this.Set(() => IsBanTabItemSelected, ref _isBanTabItemSelected, value); }

        }

        public bool NeedDisplayRedPoint
        {
            get { return _needDisplayRedPoint; }
            set { this.Set(() => NeedDisplayRedPoint, ref _needDisplayRedPoint, value); }

        }

        protected override void OnCompleteMessage(BaseMessage message)
        {
            // Creation, server-content, connection, checksum and questions units are marked
            // Handled. Exercise, submit-answer and answer-rank units are processed but leave
            // Handled as it was. For questions the flag is set before OnQuestions runs, so it
            // stays set even if that call throws.
            switch (message.UnitId)
            {
                case Tutor.Logic.Unit.UnitId.LiveEngineCreateUnit:
                case Tutor.Logic.Unit.UnitId.ServerContentUnit:
                    message.Handled = true;
                    break;
                case Tutor.Logic.Unit.UnitId.LiveEngineConnectionUnit:
                    UIHelper.RunInUIThread(new Action(OnEngineConnected));
                    message.Handled = true;
                    break;
                case Tutor.Logic.Unit.UnitId.KeynoteCheckSumUnit:
                    OnKeynoteChecksum();
                    message.Handled = true;
                    break;
                case Tutor.Logic.Unit.UnitId.QuestionsUnit:
                    message.Handled = true;
                    OnQuestions();
                    break;
                case Tutor.Logic.Unit.UnitId.ExerciseUnit:
                    OnExercise();
                    break;
                case Tutor.Logic.Unit.UnitId.SubmitAnswerUnit:
                    OnSubmitAnswer();
                    break;
                case Tutor.Logic.Unit.UnitId.AnswerRankUnit:
                    OnAnswerRank();
                    break;
            }
        }

        protected override void OnUpdateMessage(UpdateMessage message)
        {
            // Each proto is cast by command type, so a proto that does not match its command
            // throws InvalidCastException. Handlers that touch bound UI state are marshalled with
            // RunInUIThread; keynote, statistics and stage handlers run on the calling thread.
            var protoTuple = message.Data1 as Tutor.Foundation.Proto.ProtoTuple;
            if (protoTuple == null)
                return;
            var proto = protoTuple.Proto;
            switch (message.CommandType)
            {
                case Tutor.Foundation.Proto.CommandType.LargeStartClass:
                    UIHelper.RunInUIThread(new Action<StartClassProto>(OnStartClass), (StartClassProto)proto);
                    break;
                case Tutor.Foundation.Proto.CommandType.LargeEndClass:
                    UIHelper.RunInUIThread(new Action<EndClassProto>(OnEndClass), (EndClassProto)proto);
                    break;
                case Tutor.Foundation.Proto.CommandType.LargeKeynoteInfo:
                    OnKeynoteInfo((KeynoteInfoProto)proto);
                    break;
                case Tutor.Foundation.Proto.CommandType.LargeMemberShip:
                    UIHelper.RunInUIThread(new Action<MembershipProto>(OnMemberShip), (MembershipProto)proto);
                    break;
                case Tutor.Foundation.Proto.CommandType.LargeStartSend:
                    UIHelper.RunInUIThread(new Action(OnStartSend));
                    break;
                case Tutor.Foundation.Proto.CommandType.LargeStopSend:
                    UIHelper.RunInUIThread(new Action(OnStopSend));
                    break;
                case Tutor.Foundation.Proto.CommandType.LargeOpenDevice:
                    UIHelper.RunInUIThread(new Action<OpenDeviceProto>(OnOpenDevice), (OpenDeviceProto)proto);
                    break;
                case Tutor.Foundation.Proto.CommandType.LargeCloseDevice:
                    UIHelper.RunInUIThread(new Action<CloseDeviceProto>(OnCloseDevice), (CloseDeviceProto)proto);
                    break;
                case Tutor.Foundation.Proto.CommandType.LargeExerciseStatistics:
                    OnExerciseStatistics((ExerciseStatisticsProto)proto);
                    break;
                case Tutor.Foundation.Proto.CommandType.LargeActiveStage:
                    OnActiveStage((ActiveStageProto)proto);
                    break;
                case Tutor.Foundation.Proto.CommandType.LargeUpdateStage:
                    OnUpdateStage((UpdateStageProto)proto);
                    break;
                case Tutor.Foundation.Proto.CommandType.LargeStageInfo:
                    OnStageInfo((StageInfoProto)proto);
                    break;
            }
        }

        public void KillTimer()
        {
            // Removal matches on the same interval and method group that OnRoomInfo and
            // OnStartClass register.
            TimerCenter.RemoveElapsedHandler(_oneSecondTimeInterval, UpdateClassElapsedTime);
        }

        public void DestroyEngine()
        {
            // The engine is destroyed inside the engine loop rather than on the caller's thread.
            EngineLoop.RunInLoop(EngineManager.Destroy);
        }

        public override void Cleanup()
        {
            // The timer is stopped first so no tick arrives during teardown; the engine goes next
            // and base cleanup runs last.
            this.KillTimer();
            this.DestroyEngine();
            base.Cleanup();
        }

        private void OnEngineConnected()
        {
            // With no room model the method returns before the layout is made visible, so the page
            // stays hidden. Otherwise the engine gets the ticket user id and teacher id before the
            // page is shown.
            var model = this.DataModel as LessonRoomPageModel;
            var engine = EngineManager.GetEngine();
            if (model == null)
                return;
            engine.UserId = model.EpisodeDetail.Ticket.User.Id;
            engine.TeacherId = model.EpisodeDetail.Teacher.Id;
            this.LayoutRootVisibility = Visibility.Visible;
        }

        private void OnRoomInfo(RoomInfoProto proto)
        {
            var model = this.DataModel as LessonRoomPageModel;
            if (model == null)
                return;

            model.RoomInfo = new LectureRoomInfo
                            {
                                ProtoData = proto
                            };

            // Video counts as received only when the camera is available and the teacher is
            // sending; an available camera that is not sending gives false.
            LiveAssist.IsReceiveVideo = model.RoomInfo.ProtoData.TeacherCameraAvailable &&
                                        model.RoomInfo.ProtoData.TeacherVideoSending;

            LiveAssist.TeacherCameraAvailable = model.RoomInfo.ProtoData.TeacherCameraAvailable;
            LiveAssist.TeacherVideoSending = model.RoomInfo.ProtoData.TeacherVideoSending;
            // A StartTime of 0 means the class has not started: the elapsed time is 0 and no timer
            // runs. Otherwise the elapsed time is now minus the Unix start time. For example, a
            // start 90 seconds ago gives 90000 ms, and the timer then adds 1000 per tick.
            if (model.RoomInfo.StartTime == 0)
            {
                ClassElapsedTime = 0;
            }
            else
            {
                ClassElapsedTime =
                              (long)(TimeManager.Now - TimeManager.UnixTimeStampToDateTime(model.RoomInfo.StartTime)).
                                         TotalMilliseconds;
                LiveAssist.ClassStarted = true;
                TimerCenter.AddElapsedHandler(_oneSecondTimeInterval, UpdateClassElapsedTime);
            }

            // The teacher-in-room flag is read from the membership of the room info just built.
            LiveAssist.TeacherInRoom = model.RoomInfo.Membership.TeacherInRoom;

            // The all-ban state is shown only when LiveAssist is not in assist mode; in assist
            // mode IsAllBan is always false.
            LiveAssist.IsAllBan = !LiveAssist.IsAssist && model.RoomInfo.ProtoData.AllBan.AllBan;
        }

        private void OnKeynoteInfo(KeynoteInfoProto proto)
        {
            var model = this.DataModel as LessonRoomPageModel;
            if (model == null)
                return;

            model.KeynoteInfo = new LectureKeynoteInfo
                                {
                                    ProtoData = proto
                                };

            // A checksum pass over every page starts each time keynote info arrives, before any
            // page is shown.
            GetKeynoteCheckSum();

            // Only a positive page id opens a page; 0 or a negative id leaves the PDF view as it
            // is.
            if (proto.CurrentPageId > 0)
            {
                UIHelper.RunInUIThread(id => PdfContent.ShowPage(id), proto.CurrentPageId);
            }
        }

        public void GetKeynoteCheckSum()
        {
            var model = this.DataModel as LessonRoomPageModel;
            if (model == null)
                return;

            // The Select is lazy, so the page resource ids are read when the unit enumerates them.
            var resIds = model.Pages.Select(page => page.ResourceId);
            UnitManager.Enter(resIds, Tutor.Logic.Unit.UnitId.KeynoteCheckSumUnit, model.EpisodeDetail.Id);
        }

        private void OnMemberShip(MembershipProto proto)
        {
            var model = this.DataModel as LessonRoomPageModel;
            if (model == null || model.RoomInfo == null)
                return;
            // If no membership exists yet, one is created, so the field copies below always have a
            // target.
            model.RoomInfo.Membership = model.RoomInfo.Membership ?? (model.RoomInfo.Membership = new LectureMembership());
            model.RoomInfo.Membership.ProtoData.TeacherInRoom = proto.TeacherInRoom;
            model.RoomInfo.Membership.ProtoData.UserCount = proto.UserCount;
            
            
            LiveAssist.TeacherInRoom = model.RoomInfo.Membership.TeacherInRoom;
            // UserCount comes from the proto; the value stored on the model is the same number.
            UserCount = proto.UserCount;
        }

        private void OnKeynoteChecksum()
        {
            var model = this.DataModel as LessonRoomPageModel;
            if (model == null)
                return;

            // Every model resource is queued for download without priority, and this happens even
            // when no keynote info exists yet.
            DownloadKeynote(model.Resources);

            if (model.KeynoteInfo == null)
                return;

            // Collects the question ids of sections whose QuestionRole is 4 and whose Type is 8.
            var questionIds =
                model.KeynoteInfo.GetSections().Where(
                    section => section.QuestionRole == 4 && section.Type == 8).Select(section => section.QuestionId).ToList();

            // The questions unit is entered only when at least one id matched, so OnQuestions,
            // OnExercise and OnAnswerRank run only in that case.
            if (questionIds.Any())
                UnitManager.Enter(model.KeynoteInfo.Id, Tutor.Logic.Unit.UnitId.QuestionsUnit, questionIds);
        }

        private void DownloadKeynote(IEnumerable<KeynoteResourceItem> resources, bool prioritize = false)
        {
            var model = this.DataModel as LessonRoomPageModel;
            if (model == null)
                return;
            // Unit parameters travel as strings: the episode id and the flag as bool.ToString
            // gives it, "True" or "False".
            var strParams = new List<string> { model.EpisodeDetail.Id.ToString(), prioritize.ToString() };
            UnitManager.Enter(resources, Tutor.Logic.Unit.UnitId.KeynoteUnit, strParams);
        }

        public void DownloadKeynote(string resId, bool prioritize = false)
        {
            var model = this.DataModel as LessonRoomPageModel;
            if (model == null)
                return;
            // Takes the resource whose id matches exactly (ordinal comparison). If Resources is
            // null or holds no match, a bare item carrying only the id is sent, so a download
            // request always goes out.
            var resources = new List<KeynoteResourceItem>
                            {
                                model.Resources?.FirstOrDefault(res => string.Equals(res.ResourceId, resId)) ??
                                new KeynoteResourceItem {ResourceId = resId}
                            };
            var strParams = new List<string> { model.EpisodeDetail.Id.ToString(), prioritize.ToString() };
            UnitManager.Enter(resources, Tutor.Logic.Unit.UnitId.KeynoteUnit, strParams);
        }

        private void OnQuestions()
        {
            var model = this.DataModel as LessonRoomPageModel;
            if (model == null)
                return;

            // The questions are read from the stored receipt; the exercise unit for the current
            // keynote is entered right after.
            model.Questions = ViewModelHelper.GetResult<IEnumerable<QuestionVO>>(QuestionsUnit.QuestionsReceipt);

            UnitManager.Enter(model.KeynoteInfo.Id, Tutor.Logic.Unit.UnitId.ExerciseUnit, null);
        }

        private void OnExercise()
        {
            var model = this.DataModel as LessonRoomPageModel;
            if (model == null)
                return;
            // Asks for the rank of the question the keynote currently marks as active.
            UnitManager.Enter(model.EpisodeDetail.Id, Tutor.Logic.Unit.UnitId.AnswerRankUnit, model.KeynoteInfo.CurrentQuestionId);
        }

        private void OnAnswerRank()
        {
            var model = this.DataModel as LessonRoomPageModel;
            if (model == null)
                return;
            bool handled = false;
            // handled is set to true only when a value was stored under the receipt key; otherwise
            // AnswerRank keeps its previous value.
            var queryLiveResponse = InterStorage.Get<string>(AnswerRankUnit.AnswerRankReceipt, ref handled);
            if (handled)
            {
                model.AnswerRank = JsonHelper.StringToObject<AnswerRankVO>(queryLiveResponse);
            }
        }

        private void OnStopSend()
        {
            // Stopping and starting the send always set both flags together, so IsReceiveVideo
            // follows the teacher's sending state.
            LiveAssist.IsReceiveVideo = false;
            LiveAssist.TeacherVideoSending = false;
        }

        private void OnStartSend()
        {
            LiveAssist.IsReceiveVideo = true;
            LiveAssist.TeacherVideoSending = true;
        }

        private void OnOpenDevice(OpenDeviceProto proto)
        {
            // Only MediaDeviceType 1 changes the camera and video flags; any other value is
            // ignored. The same holds in OnCloseDevice.
            if (proto.MediaDeviceType == 1)
            {
                LiveAssist.TeacherCameraAvailable = true;
                LiveAssist.IsReceiveVideo = true;
            }
        }

        private void OnCloseDevice(CloseDeviceProto proto)
        {
            if (proto.MediaDeviceType == 1)
            {
                LiveAssist.TeacherCameraAvailable = false;
                LiveAssist.IsReceiveVideo = false;
            }
        }

        private void OnSubmitAnswer()
        {
            LessonRoomPageModel model = this.DataModel as LessonRoomPageModel;

            // The submit result is read before the model check, so it is taken even when no model
            // exists.
            var exerciseStatistics = ViewModelHelper.GetResult<ExerciseStatisticsVO>(SubmitAnswerUnit.SubmitAnswerReceipt);

            if (model == null)
                return;
            model.AnswerRank = exerciseStatistics.AnswerRank;

            // Replaces the first stored answer whose QuestionId matches the reported one, skipping
            // null entries. The break right after the write stops the enumeration of the
            // collection that was just changed.
            foreach (var kv in model.Exercise.UserAnswers)
                if (kv.Value?.QuestionId == exerciseStatistics.UserAnswerReport.UserAnswer.QuestionId)
                {
                    model.Exercise.UserAnswers[kv.Key] = exerciseStatistics.UserAnswerReport.UserAnswer;
                    break;
                }

            // The current question's rank list is cleared and refilled from TopNCorrect. The
            // null-conditional calls mean nothing is stored when the statistic has no
            // RankStatistics list.
            var rankStatistics = model.RoomInfo.GetExerciseStatistic(model.KeynoteInfo.CurrentQuestionId).
                                               RankStatistics;

            rankStatistics?.Clear();

            foreach (var rank in exerciseStatistics.TopNCorrect)
            {
                // Each top-N entry becomes a RankStatistic with empty protos; only time spent,
                // nickname and user id are filled in.
                rankStatistics?.Add(new RankStatistic
                                    {
                                        ProtoData = new RankStatisticProto
                                                    {},
                                        TimeSpent = rank.ElapsedTime,
                                        UserEntry = new UserEntry
                                                    {
                                                        ProtoData = new UserEntryProto
                                                                    {
                                                                        
                                                                    },
                                                        NickName = rank.Name,
                                                        UserId = rank.Id
                                                    },
                                    });
            }

            // The episode's local statistics table is loaded, then the current question's state is
            // set to 2 with an empty extra value.
            var xml = new Tutor.Logic.Table.TutorialExerciseStatisticsHelper();
            xml.Load(model.EpisodeDetail.Id);
            xml.UpdateState(model.KeynoteInfo.CurrentQuestionId, 2 /* submitted */, string.Empty);
        }

        private void OnExerciseStatistics(ExerciseStatisticsProto proto)
        {
            var model = this.DataModel as LessonRoomPageModel;

            // The raw proto is wrapped and merged into the room info's statistics; nothing happens
            // when there is no room model.
            var exerciseStatistics = new ExerciseStatistics
                                     {
                                         ProtaData = proto
                                     };

            model?.RoomInfo.UpdateExerciseStatistics(exerciseStatistics);
        }

        private void OnStageInfo(StageInfoProto proto)
        {
            var model = this.DataModel as LessonRoomPageModel;
            if (model == null)
                return;

            // The whole stage proto is replaced. UpdateStage changes only the current index, and
            // ActiveStage sets the active index and its time.
            model.RoomInfo.StageInfo.ProtoData = proto;
        }

        private void OnUpdateStage(UpdateStageProto proto)
        {
            var model = this.DataModel as LessonRoomPageModel;
            if (model == null)
                return;

            model.RoomInfo.StageInfo.CurrentStageIndex = proto.CurrentStageIndex;
        }

        private void OnActiveStage(ActiveStageProto proto)
        {
            var model = this.DataModel as LessonRoomPageModel;
            if (model == null)
                return;
            model.RoomInfo.StageInfo.ActiveStageIndex = proto.StageIndex;
            model.RoomInfo.StageInfo.CurrentTime = proto.ActiveTime;
        }

        private void OnStartClass(StartClassProto proto)
        {
            if(proto == null)
                return;

            var model = DataModel as LessonRoomPageModel;
            if (model == null)
                return;

            // Only the start time and flag change here; ClassElapsedTime keeps its value and
            // counting goes on from it.
            model.RoomInfo.StartTime = proto.StartTime;
            LiveAssist.ClassStarted = true;

            //开始上课时才开始计时
            TimerCenter.AddElapsedHandler(_oneSecondTimeInterval, UpdateClassElapsedTime);
        }

        private void OnEndClass(EndClassProto proto)
        {
            if (proto == null)
                return;

            var model = DataModel as LessonRoomPageModel;
            if (model == null)
                return;

            // The end time is stored and the flag cleared; ClassElapsedTime keeps its last value.
            model.RoomInfo.EndTime = proto.EndTime;
            LiveAssist.ClassStarted = false;
            //当下课时停止计时
            TimerCenter.RemoveElapsedHandler(_oneSecondTimeInterval, UpdateClassElapsedTime);
        }

        private void UpdateClassElapsedTime(object sender, System.Timers.ElapsedEventArgs args)
        {
            // Runs on a timer thread, so the add is marshalled to the UI thread. The elapsed time
            // is counted in ticks of 1000 ms rather than reread from the clock.
            UIHelper.RunInUIThread((System.Action) (() => { ClassElapsedTime += _oneSecondTimeInterval; }));
        }

        public bool IsBaned
        {
            // The ban state lives only on LiveAssist; this property calls no Set, so this view
            // model raises no change notification for it.
            get { return LiveAssist.IsBaned; }
            set { LiveAssist.IsBaned = value; }
        }
    }
}
