/*
 * Drives the lesson replay page. The constructor wires a LessonReplayUnitManager whose large-room
 * command dispatcher feeds room protos into OnUpdate, and builds the page model together with the
 * assist, PDF and canvas sub view models. OnUpdate runs in two modes that share _simulateRoom.
 * After a room snapshot arrives, later protos go to a ReplaySimulateRoom and mostly are not
 * forwarded, until SimulatedRoomSnapshot collects the result. Outside simulation, membership,
 * stage and stroke protos change the model directly, and the snapshot stored by UpdateRoomSnapshot
 * is what InitStroke and the stroke handling read. Showing a page loads its strokes and falls back
 * to a prioritized keynote download when the PDF view cannot show it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using ProtoBuf;
using Tutor.EngineWrapper;
using Tutor.Foundation.Data.Engine;
using Tutor.Foundation.json;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.LectureProto;
// The lecture room's other messages are the large room's (as in Tutor.Foundation.Data.Engine's Lecture* classes).
using Tutor.Foundation.Proto.LargeProto;
using RoomInfoProto = Tutor.Foundation.Proto.LectureProto.RoomInfoProto;
using MembershipProto = Tutor.Foundation.Proto.LectureProto.MembershipProto;
using RoomSnapshotProto = Tutor.Foundation.Proto.LectureProto.RoomSnapshotProto;
using Tutor.Foundation.Thread;
using Tutor.Foundation.Util;
using Tutor.Logic.Frog;
using Tutor.Logic.Message;
using Tutor.Logic.Unit;
using Tutor.Logic.UnitManager;
using Tutor.Logic.ViewModel;
using Tutor.Student.Const;
using Tutor.Student.Logic.Model;
using Tutor.Student.Logic.UnitManager;
using Tutor.Student.MVVM.Model;
using Tutor.Student.MVVM.SubViewModel;
using StudentFrog = Tutor.Student.Const.StudentFrog;

namespace Tutor.Student.MVVM.ViewModel
{
    /// <summary>
    /// UnitManager, DataModel, DataTranslator, SubViewModels and the Notify methods come from the
    /// TutorViewModel base and are filled in by the constructor.
    /// </summary>
    public class LessonReplayPageViewModel : TutorViewModel
    {   
        public LessonReplayPageViewModel(EpisodeDetailVO episode)
        {
            // Span 1 is the layout used while the assist panel is shown; HideAssistCommand
            // switches between 1 and 2.
            _pdfContentSpan = 1;

            var unitManager = new LessonReplayUnitManager(episode.Id);
            unitManager.CompleteHandler = OnComplete;
            unitManager.ErrorHandler = OnError;
            unitManager.UpdateHandler = OnUpdate;
            this.UnitManager = unitManager;

            // The lecture room speaks the large-room commands: its protos come in as updates of this
            // view model, engine errors and events go to the page.
            unitManager.CommandDispatcher = new Tutor.Logic.Live.LargeCommandDispatcher(
                OnDispatchedProto,
                e => GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(e),
                m => GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(m));
            // The callback is built from the dispatcher assigned just above, so the dispatcher has
            // to be set first. It is created for the replay engine type and the episode's
            // category.
            unitManager.LiveEngineCallback = new Tutor.Logic.Live.TutorCallback(unitManager.CommandDispatcher, EngineType.Replay, episode.Category);

            // Every handler below casts DataModel to LessonRoomPageModel, so it has to stay that
            // type.
            this.DataModel = new LessonRoomPageModel()
            {
                EpisodeDetail = episode,
            };
            
            // The translator works on the same model instance the handlers update.
            this.DataTranslator = new LessonLiveDataTranslator(this.DataModel);

            PdfContent = new LessonPdfContentSubViewModel(this);
            ReplayAssist = new LessonAssistSubViewModel(this, true);
            Canvas = new LessonCanvasSubViewModel(this);
            
            this.SubViewModels = new List<TutorSubViewModel>
            {
                this.ReplayAssist,
                this.PdfContent,
                this.Canvas,
            };
        }
        
        /// <summary>
        /// A proto of the room, as the update the unit path carries.
        /// </summary>
        private void OnDispatchedProto(ProtoMessage message)
        {
            // The command type is mapped back to a fresh tuple of the matching proto kind. Types
            // without a mapping are dropped here and never reach OnUpdate.
            var tuple = ProtoTuple.FromProtoType((int)message.CommandType);
            if (tuple == null)
            {
                return;
            }
            // Only the proto is copied across, so OnUpdate receives an UpdateMessage with the
            // tuple in Data1, the same shape it reads for every update.
            tuple.Proto = message.ProtoTuple.Proto;
            OnUpdate(new UpdateMessage { CommandType = message.CommandType, Data1 = tuple });
        }

        /// <summary>
        /// Completion and error messages from the unit manager pass straight to the base
        /// notifications.
        /// </summary>
        protected void OnComplete(BaseMessage msg)
        {
            NotifyComplete(msg);
        }
        
        protected void OnError(BaseMessage msg)
        {
            NotifyError(msg);
        }

        /// <summary>
        /// Non-null only between the start of a simulation (a LargeRoomSnapshot update or a direct
        /// call to OnSimulatedRoomStartWithRoomSnapShot) and the next SimulatedRoomSnapshot call.
        /// While it is set, OnUpdate feeds protos to it instead of the model.
        /// </summary>
        private ReplaySimulateRoom _simulateRoom = null;

        public LessonAssistSubViewModel ReplayAssist { get; private set; }
        public LessonPdfContentSubViewModel PdfContent { get; private set; }
        public LessonCanvasSubViewModel Canvas { get; private set; }
        /// <summary>
        /// Set by UpdateRoomSnapshot. InitStroke and the stroke branch of OnUpdate read and extend
        /// its StrokeInfo, so they need a snapshot stored first.
        /// </summary>
        private RoomSnapshotProto RoomSnapshotProto { get; set; }

        /// <summary>
        /// 当前方法用于根据RoomSnapshotProto生成 _simulateRoom，
        /// 之后通过 SimulatedRoomSnapshot 获取模拟后的RoomSnapshotProto
        /// </summary>
        public void OnSimulatedRoomStartWithRoomSnapShot(RoomSnapshotProto proto)
        {
            // A simulation already running is replaced without its result being collected.
            _simulateRoom = new ReplaySimulateRoom(proto);
        }

        /// <summary>
        /// 获取模拟房间的结果快照并释放 _simulateRoom
        /// </summary>
        public RoomSnapshotProto SimulatedRoomSnapshot()
        {
            // Returns null when no simulation was started.
            if (this._simulateRoom == null)
            {
                return null;
            }
            RoomSnapshotProto snapshotProto = this._simulateRoom.ResultRoomSnapShot();
            // Clearing the field ends simulation mode, so later OnUpdate calls forward to the page
            // again.
            this._simulateRoom = null;
            return snapshotProto;
        }
        
        protected void OnUpdate(BaseMessage message)
        {
            Tutor.Logic.Message.UpdateMessage updateMessage = message as Tutor.Logic.Message.UpdateMessage;
            // A message that is not an UpdateMessage skips the switch but still reaches the
            // forwarding check at the end.
            if (updateMessage != null)
            {
                ProtoTuple tuple = updateMessage.Data1 as ProtoTuple;
                if (tuple == null)
                {
                    // An UpdateMessage without a ProtoTuple returns here and is not forwarded at
                    // all.
                    return;
                }
                IExtensible proto = tuple.Proto;
                // Each case casts the proto to the type its command implies. Commands not listed
                // leave the model untouched but are still forwarded under the final rule.
                switch (((Tutor.Logic.Message.UpdateMessage)message).CommandType)
                {
                    case Tutor.Foundation.Proto.CommandType.LargeRoomInfo:
                        _simulateRoom?.OnRoomInfo((RoomInfoProto)proto);
                        break;
                    // Membership, stage info, stage updates and stage activation go either to the
                    // simulation or, outside it, straight into the model, never both.
                    case Tutor.Foundation.Proto.CommandType.LargeMemberShip:
                        if (_simulateRoom != null)
                        {
                            _simulateRoom?.OnMemberShip((MembershipProto)proto);
                        }
                        else 
                        {
                            UpdateMembership((MembershipProto)proto);
                        }
                        break;
                    case Tutor.Foundation.Proto.CommandType.LargeStartClass:
                        _simulateRoom?.OnStartClass((StartClassProto)proto);
                        break;
                    // CurrentPageId is set even during simulation, so the model tracks the
                    // replayed page in both modes.
                    case Tutor.Foundation.Proto.CommandType.LargeKeynoteInfo:
                        {
                            LessonRoomPageModel model = (LessonRoomPageModel)DataModel;
                            model.CurrentPageId = ((KeynoteInfoProto)proto).CurrentPageId;
                        }
                        _simulateRoom?.OnKeynoteInfo((KeynoteInfoProto)proto);
                        break;
                    case Tutor.Foundation.Proto.CommandType.LargePageTo:
                        {
                            LessonRoomPageModel model = (LessonRoomPageModel)DataModel;
                            model.CurrentPageId = ((PageToProto)proto).PageId;
                        }
                        _simulateRoom?.OnPageTo((PageToProto)proto);
                        break;
                    case Tutor.Foundation.Proto.CommandType.LargeInsertPageAfter:
                        _simulateRoom?.OnInsertPageAfter((InsertPageAfterProto)proto);
                        break;
                    // Outside simulation the stroke is appended to the stored snapshot's entry for
                    // its page, and a new entry is added when that page has none. For example, the
                    // first stroke on page 7 creates an entry with PageId 7 holding that one
                    // stroke.
                    case Tutor.Foundation.Proto.CommandType.LargeStroke:
                        _simulateRoom?.OnStroke((StrokeProto)proto);
                            if (_simulateRoom == null)
                            {
                                StrokeProto p = (StrokeProto)proto;
                                if (p != null)
                                {
                                    StrokeInfoProto info = null;
                                    // The first entry with a matching page id is used.
                                    foreach (var item in RoomSnapshotProto.StrokeInfo)
                                {
                                        if (item.PageId == p.CurrentPageId)
                                        {
                                            info = item;
                                            break;
                                        }
                                    }
                                    if (info != null)
                                    {
                                        info.Stroke.Add(p);
                                    }
                                    else
                                {
                                        info = new StrokeInfoProto()
                                    {
                                            PageId = p.CurrentPageId,
                                        };
                                        info.Stroke.Add(p);
                                        RoomSnapshotProto.StrokeInfo.Add(info);
                                    }
                                }
                            }
                            break;
                    case Tutor.Foundation.Proto.CommandType.LargeExerciseStatistics:
                        _simulateRoom?.OnExerciseStatistics((ExerciseStatisticsProto)proto);
                        break;
                    case Tutor.Foundation.Proto.CommandType.LargeStartExercise:
                        _simulateRoom?.OnStartExercise((StartExerciseProto)proto);
                        break;
                    case Tutor.Foundation.Proto.CommandType.LargeEndExercise:
                        _simulateRoom?.OnEndExercise((EndExerciseProto)proto);
                        break;
                    case Tutor.Foundation.Proto.CommandType.LargeOpenDevice:
                        _simulateRoom?.OnOpenDevice((OpenDeviceProto)proto);
                        break;
                    case Tutor.Foundation.Proto.CommandType.LargeCloseDevice:
                        _simulateRoom?.OnCloseDevice((CloseDeviceProto)proto);
                        break;
                    case Tutor.Foundation.Proto.CommandType.LargeStartSend:
                        _simulateRoom?.OnStartSend((StartSendProto)proto);
                        break;
                    case Tutor.Foundation.Proto.CommandType.LargeStopSend:
                        _simulateRoom?.OnStopSend((StopSendProto)proto);
                        break;
                    case Tutor.Foundation.Proto.CommandType.LargeInsertSection:
                        _simulateRoom?.OnInsertSection((InsertSectionProto)proto);
                        break;
                    case Tutor.Foundation.Proto.CommandType.LargeStageInfo:
                        if (_simulateRoom != null)
                        {
                            _simulateRoom?.OnStageInfo((StageInfoProto)proto);
                        }
                        else 
                        {
                            InitStageInfo((StageInfoProto)proto);
                        }
                        break;
                    case Tutor.Foundation.Proto.CommandType.LargeUpdateStage:
                        if (_simulateRoom != null)
                        {
                            _simulateRoom?.OnUpdateStage((UpdateStageProto)proto);
                        }
                        else 
                        {
                            UpdateStage((UpdateStageProto)proto);
                        }
                        break;
                    case Tutor.Foundation.Proto.CommandType.LargeActiveStage:
                        if (_simulateRoom != null)
                        {
                            _simulateRoom?.OnActiveStage((ActiveStageProto)proto);
                        }
                        else 
                        {
                            ActiveStage((ActiveStageProto)proto);
                        }
                        break;
                    // The current page is taken from the snapshot's keynote info, and then
                    // simulation starts from this snapshot. Because _simulateRoom is now set, this
                    // message itself is forwarded below only if it is an EngineMessage.
                    case Tutor.Foundation.Proto.CommandType.LargeRoomSnapshot:
                        {
                            LessonRoomPageModel model = (LessonRoomPageModel)DataModel;
                            model.CurrentPageId = ((RoomSnapshotProto)proto).KeynoteInfo.CurrentPageId;
                        }
                        OnSimulatedRoomStartWithRoomSnapShot(proto as RoomSnapshotProto);
                        break;
                }
            }

            // During simulation only engine messages reach the page. All other updates are not
            // forwarded while _simulateRoom is set.
            if (_simulateRoom == null || message is EngineMessage)
            {
                NotifyUpdate(message);
            }
        }

        /// <summary>
        /// Sets both the model's and the keynote info's current page before drawing. ShowPage alone
        /// sets only the keynote info's page.
        /// </summary>
        public void OnReplayPageTo(PageToProto proto)
        {
            LessonRoomPageModel model = DataModel as LessonRoomPageModel;
            if (model == null)
            {
                return;
            }
            model.CurrentPageId = proto.PageId;
            model.KeynoteInfo.CurrentPageId = proto.PageId;
            ShowPage(proto.PageId);
        }

        public void ShowPage(int pageId)
        {
            // Strokes load first. If PdfContent.ShowPage returns false, the page's keynote
            // resource is requested with priority; an id absent from model.Pages requests nothing.
            InitStroke(pageId);
            LessonRoomPageModel model = DataModel as LessonRoomPageModel;
            model.KeynoteInfo.CurrentPageId = pageId;
            if (!this.PdfContent.ShowPage(pageId))
            {
                var page = model.Pages.FirstOrDefault(p => p.Id == pageId);
                if (page != null)
                {
                    DownloadKeynote(page.ResourceId, true);
                }
            }
        }
        
        /// <summary>
        /// Resets model.StrokeInfo, then wraps the snapshot entry for pageId. If several entries
        /// match, the last one wins; with none, model.StrokeInfo stays null.
        /// </summary>
        public void InitStroke(int pageId)
        {
            LessonRoomPageModel model = DataModel as LessonRoomPageModel;
            model.StrokeInfo = null;
            foreach (var info in RoomSnapshotProto.StrokeInfo)
            {
                if (info.PageId == pageId)
                {
                    model.StrokeInfo = new LectureStrokeInfo()
                    {
                        ProtoData = info,
                    };
                }
            }
            // The canvas is rebuilt from the stroke info chosen above before its strokes are read
            // back.
            this.Canvas.InitCanvasModelWithStrokeInfo();
            this.Canvas.GetStrokesFromCanvasModel();
        }

        /// <summary>
        /// Creates StageInfo on first use, so an UpdateStage arriving before InitStageInfo still
        /// records the index.
        /// </summary>
        public void UpdateStage(UpdateStageProto proto)
        {
            LessonRoomPageModel model = DataModel as LessonRoomPageModel;
            model.RoomInfo.StageInfo = model.RoomInfo.StageInfo ?? new StageInfo();
            model.RoomInfo.StageInfo.CurrentStageIndex = proto.CurrentStageIndex;
        }

        /// <summary>
        /// An existing StageInfo object is kept and only its proto is replaced. A null proto is
        /// stored as an empty StageInfoProto.
        /// </summary>
        public void InitStageInfo(StageInfoProto proto)
        {
            LessonRoomPageModel model = DataModel as LessonRoomPageModel;
            model.RoomInfo.StageInfo = model.RoomInfo.StageInfo ?? new StageInfo();
            model.RoomInfo.StageInfo.ProtoData = proto ?? new StageInfoProto();
        }

        /// <summary>
        /// Unlike the two methods above, this one expects StageInfo to exist already, for example
        /// from an earlier LargeStageInfo or LargeUpdateStage.
        /// </summary>
        public void ActiveStage(ActiveStageProto proto)
        {
            LessonRoomPageModel model = DataModel as LessonRoomPageModel;
            model.RoomInfo.StageInfo.ActiveStageIndex = proto.StageIndex;
            model.RoomInfo.StageInfo.CurrentTime = proto.ActiveTime;
        }
        
        /// <summary>
        /// Requests one keynote resource: the matching item from model.Resources if present,
        /// otherwise a bare item carrying only the id. The unit parameters are the episode id and
        /// the flag as strings; episode 42 with priority gives "42" and "True".
        /// </summary>
        private void DownloadKeynote(string resId, bool prioritize = false)
        {
            LessonRoomPageModel model = DataModel as LessonRoomPageModel;
            var resources = new List<KeynoteResourceItem>() { model.Resources?.FirstOrDefault(res => string.Equals(res.ResourceId, resId)) ?? new KeynoteResourceItem { ResourceId = resId } };
            var p = new List<string>() { model.EpisodeDetail.Id.ToString(), prioritize.ToString() };
            UnitManager.Enter(resources, UnitId.KeynoteUnit, p);
        }
        
        /// <summary>
        /// Same request for a whole list. The caller passes model.Resources as it stands.
        /// </summary>
        private void DownloadKeynote(IEnumerable<KeynoteResourceItem> resources, bool prioritize = false)
        {
            LessonRoomPageModel model = DataModel as LessonRoomPageModel;
            var p = new List<string>() { model.EpisodeDetail.Id.ToString(), prioritize.ToString() };
            UnitManager.Enter(resources, UnitId.KeynoteUnit, p);
        }
        
        /// <summary>
        /// Loads a full snapshot into the page. It stores the snapshot for later stroke lookups and
        /// refreshes the room and keynote wrappers, creating them on first use. It picks up the
        /// current page's strokes and reads resources and duration from the stored replay receipt.
        /// Finally it queues every keynote download and shows the current page.
        /// </summary>
        public void UpdateRoomSnapshot(RoomSnapshotProto roomSnapshot)
        {
            // A null snapshot leaves all state unchanged.
            if (roomSnapshot == null)
            {
                return;
            }

            this.RoomSnapshotProto = roomSnapshot;
            LessonRoomPageModel model = DataModel as LessonRoomPageModel;
            
            model.RoomInfo = model.RoomInfo ?? new LectureRoomInfo();
            model.RoomInfo.ProtoData = roomSnapshot.RoomInfo;
            
            model.KeynoteInfo = model.KeynoteInfo ?? new LectureKeynoteInfo();
            model.KeynoteInfo.ProtoData = roomSnapshot.KeynoteInfo;

            {
                model.CurrentPageId = roomSnapshot.KeynoteInfo.CurrentPageId;
                if (model.CurrentPageId != roomSnapshot.KeynoteInfo.CurrentPageId)
                {
                    Canvas.Strokes.Clear();
                }
            }
            // The last matching entry wins. With no match, model.StrokeInfo keeps its earlier
            // value until ShowPage below resets it through InitStroke.
            foreach (var info in RoomSnapshotProto.StrokeInfo)
            {
                if (info.PageId == model.CurrentPageId)
                {
                    model.StrokeInfo = new LectureStrokeInfo()
                    {
                        ProtoData = info,
                    };
                }
            }

            bool hasReceipt = false;
            // hasReceipt reports whether the receipt key exists. When it is missing, Resources,
            // DurationTime and ElapsedTime keep their current values.
            var receipt = InterStorage.Get<string>(ReplayInfoUnit.ReplayInfoReceipt, ref hasReceipt);
            if (hasReceipt)
            {
                EpisodeReplayInfoVO replayInfoVO = JsonHelper.StringToObject<EpisodeReplayInfoVO>(receipt);
                // Every resource id in the receipt becomes a bare KeynoteResourceItem, replacing
                // the earlier list. DurationTime takes DurationMs unchanged, and the playback
                // position restarts at 0.
                model.Resources = replayInfoVO.ResourceIds.Select(id => new KeynoteResourceItem{ResourceId = id}).ToList();
                DurationTime = replayInfoVO.DurationMs;
                ElapsedTime = 0;
            }
            
            // All resources are queued without priority. ShowPage below may request the current
            // page's resource again, this time with priority.
            DownloadKeynote(model.Resources);

            // Teacher presence comes from the snapshot's membership; UpdateMembership refreshes it
            // later.
            this.ReplayAssist.TeacherInRoom = model.RoomInfo.Membership.TeacherInRoom;
            this.ShowPage(model.CurrentPageId);
        }
        
        /// <summary>
        /// A null proto is ignored. Otherwise the whole membership wrapper is replaced, not merged.
        /// </summary>
        public void UpdateMembership(MembershipProto proto)
        {
            if (proto == null)
            {
                return;
            }
            LessonRoomPageModel model = DataModel as LessonRoomPageModel;
            model.RoomInfo.Membership = new LectureMembership()
            {
                ProtoData = proto,
            };
            
            //更新老师在线状态
            this.ReplayAssist.TeacherInRoom = model.RoomInfo.Membership.TeacherInRoom;
        }
        
        public override void Cleanup()
        {
            // Engine destruction is handed to the engine loop rather than run on this thread, and
            // the base cleanup follows the hand-off.
            EngineLoop.RunInLoop(EngineManager.Destroy);
            base.Cleanup();
        }

        public void SetPlaySpeed(float speed)
        {
            // The speed goes straight to the replay engine of the current engine instance, with no
            // range check here.
            Tutor.EngineWrapper.TutorEngineAdapter.SetPlaySpeed(EngineManager.GetEngine().LiveReplayEngine, speed);
        }

        #region 隐藏辅助区
        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        RelayCommand<bool> _hideAssistCommand;
        public RelayCommand<bool> HideAssistCommand
        {
            get
            {
                return _hideAssistCommand ??
                       (_hideAssistCommand = new RelayCommand<bool>(
                           hideAssist =>
                           {
                               // Hiding the assist ends the "chatDuration" timer and records its
                               // URL with the elapsed seconds; showing it starts the timer. Each
                               // branch looks the timer up by that key.
                               if (hideAssist)
                               {
                                   var durationStorage = StudentFrog.LessonOnlinePlayback.Duration("chatDuration");
                                   durationStorage.End();
                                   FrogHelper.AddFrogItem(durationStorage.URL(),
                                       durationStorage.InSecond());
                               }
                               else
                               {
                                   StudentFrog.LessonOnlinePlayback.Duration("chatDuration").Start();
                               }

                               // A hidden assist gives the PDF a span of 2 and a shown one gives
                               // 1, matching the constructor's starting value.
                               PdfContentSpan = hideAssist ? 2 : 1;
                           }));
            }
        }
        #endregion

        #region 拖动进度条
        /// <summary>
        /// Clears the assist chat messages only when asked; playback itself is not moved here.
        /// </summary>
        public void StartSeek(bool needClearMessages)
        {
            if (needClearMessages)
            {
                ReplayAssist.Messages.ClearAllMessage();
            }
        }
        #endregion
        /// <summary>
        /// Holds the receipt's DurationMs value as set in UpdateRoomSnapshot.
        /// </summary>
        private double _durationTime;
        public double DurationTime
        {
            get
            {
                return _durationTime;
            }
            set
            {
                // MvvmLight's Set stores the value and raises PropertyChanged only when it differs
                // from the current one.
                Set(() => DurationTime, ref _durationTime, value);
            }
        }

        /// <summary>
        /// Reset to 0 when a receipt is loaded; nothing else in this class assigns it.
        /// </summary>
        private double _elapsedTime;
        public double ElapsedTime
        {
            get
            {
                return _elapsedTime;
            }
            set
            {
                Set(() => ElapsedTime, ref _elapsedTime, value);
            }
        }
        
        private int _pdfContentSpan;

        public int PdfContentSpan
        {
            get
            {
                return _pdfContentSpan;
            }
            set
            {
                Set(() => PdfContentSpan, ref _pdfContentSpan, value);
            }
        }

        /// <summary>
        /// Plain auto-properties: unlike the others, they raise no change notification when set.
        /// </summary>
        public bool CanGoPrev { get; set; }
        public bool CanGoNext { get; set; }

        /// <summary>
        /// Bindable state that this class never reads. Each setter notifies only on change.
        /// </summary>
        private bool _isExercise;
        public bool IsExercise
        {
            get
            {
                return _isExercise;
            }
            set
            {
                Set(() => IsExercise, ref _isExercise, value);
            }
        }
        
        private double _volumeValue;
        public double VolumeValue
        {
            get
            {
                return _volumeValue;
            }
            set
            {
                Set(() => VolumeValue, ref _volumeValue, value);
            }
        }
        
        private bool _latestVersion;
        public bool LatestVersion
        {
            get
            {
                return _latestVersion;
            }
            set
            {
                Set(() => LatestVersion, ref _latestVersion, value);
            }
        }
        
        private bool _needDisplayRedPoint;
        public bool NeedDisplayRedPoint
        {
            get
            {
                return _needDisplayRedPoint;
            }
            set
            {
                Set(() => NeedDisplayRedPoint, ref _needDisplayRedPoint, value);
            }
        }
    }
}
