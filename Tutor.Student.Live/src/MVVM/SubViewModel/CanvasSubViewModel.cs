/*
 * Keeps per-page whiteboard strokes for a student's live class or replay, and feeds them into the
 * bound Strokes and RealtimePath collections. Protocol messages from the large-room and small-room
 * variants arrive through OnProtoMessage. Full stroke lists replace a page's content and finished
 * strokes append to it. Real-time header and point messages build a temporary ink preview or lasso
 * outline until a finished stroke or a new state clears it. Snapshots either merge page data or,
 * when Reset is set, wipe everything and rebuild, and replay seeks are applied the same way
 * through OnReplayMessage. Most mutations are marshalled onto the UI thread through
 * UIHelper.RunInUIThread, while the page models sit in a ConcurrentDictionary keyed by page id.
 */
using System;
using System.Windows;
using System.Collections.Concurrent;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight.Messaging;
using ProtoBuf;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Proto.Interface;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Foundation.Proto.SmallProto;
using Tutor.Foundation.Stroke;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;
using LargeProto = Tutor.Foundation.Proto.LargeProto;
using SmallProto = Tutor.Foundation.Proto.SmallProto;
using LargePageStateProto = Tutor.Foundation.Proto.LargeProto.PageStateProto;
using SmallPageStateProto = Tutor.Foundation.Proto.SmallProto.PageStateProto;
using System.Windows.Shapes;
using Tutor.Student.MVVM.Model;

namespace Tutor.Student.MVVM.SubViewModel
{
    public class CanvasSubViewModel : TutorViewModelBase, IProtoMessageHandler, IReplayPlayerMessageHandler
    {
        /// <summary>
        /// Backing field, written only when CanUpdateCurrentPageId is true.
        /// </summary>
        private int _currentPageId;

        /// <summary>
        /// One PathCanvasModel per page id, created lazily by GetOrAdd whenever a page is viewed,
        /// written or redrawn; ClearCanvasModels and ClearAllStrokes are the only places entries
        /// are removed.
        /// </summary>
        private ConcurrentDictionary<int, PathCanvasModel> CanvasModels { get; } =
            new ConcurrentDictionary<int, PathCanvasModel>();

        /// <summary>
        /// When false, the CurrentPageId setter drops every assignment, including those from the
        /// messenger and from the small-room reset snapshot, so the shown page is frozen.
        /// </summary>
        public bool CanUpdateCurrentPageId { get; set; } = true;

        public CanvasSubViewModel()
        {
            // Any int broadcast on the default Messenger is taken as a page index and switches the
            // displayed page.
            Messenger.Default.Register<int>(this, index => CurrentPageId = index);
        }

        public int CurrentPageId
        {
            get { return _currentPageId; }
            set
            {
                if (!CanUpdateCurrentPageId)
                {
                    return;
                }

                // The field changes at once but Strokes is swapped later on the UI thread, so for
                // a moment CurrentPageId and Strokes can refer to different pages.
                _currentPageId = value;
                UIHelper.RunInUIThread(() =>
                {
                    // GetOrAdd means switching to a page with no data yet shows a fresh empty
                    // model instead of leaving the previous page's strokes visible.
                    var pathCanvasModel =
                        CanvasModels.GetOrAdd(value, i => new PathCanvasModel());
                    Strokes = pathCanvasModel.Strokes;
                });
            }
        }

        /// <summary>
        /// 清无用的白板数据
        /// </summary>
        public void ClearCanvasModels()
        {
            PathCanvasModel model = null;
            // ConcurrentDictionary.Keys returns a snapshot, so removing while iterating is
            // allowed; with pages 1, 2 and 3 and current page 2, only page 2 remains.
            foreach (var pageId in CanvasModels.Keys)
            {
                if (pageId != CurrentPageId)
                {
                    CanvasModels.TryRemove(pageId, out model);
                }
            }
        }

        private ObservableCollection<Path> _strokes;

        public ObservableCollection<Path> Strokes
        {
            // Lazily creates an empty collection so a binding never sees null before any page has
            // been selected.
            get { return _strokes ?? (_strokes = new ObservableCollection<Path>()); }
            set { Set(()=>Strokes,ref _strokes,value);}
        }

        /// <summary>
        /// True between a real-time header for the current page and the next clear;
        /// OnRealtimeStroke drops incoming points while it is false.
        /// </summary>
        public bool IsStartRealtimeStroke { get; set; }

        public int RealtimePenColor { get; set; }

        /// <summary>
        /// Set when the header's Type equals 1; incoming points then extend the lasso outline
        /// instead of drawing ink.
        /// </summary>
        public bool IsRealTimeLasso { get; set; }

        private ObservableCollection<Path> _realtimePath = new ObservableCollection<Path>();

        public ObservableCollection<Path> RealtimePath
        {
            get { return _realtimePath; }
            set { Set(()=>RealtimePath,ref _realtimePath,value);}
        }

        #region 初始化笔迹

        /// <summary>
        /// ClearCanvasModels first drops every page except the current one, then each snapshot
        /// entry replaces its page's strokes. ExtraStrokeInfo from the page state is merged only
        /// when needClearRealStroke is false, which is the non-reset path from OnRoomSnapshot.
        /// </summary>
        private void InitStroke(LargeProto.RoomSnapshotProto proto, bool needClearRealStroke)
        {
            ClearCanvasModels();
            foreach (var strokeInfo in proto.StrokeInfo)
            {
                // Each entry is rebuilt as a StrokeInfoProto with the same page id and strokes.
                // Because AddStroke clears a page before adding, entries sharing a page id do not
                // accumulate.
                LargeProto.StrokeInfoProto strokeInfoProto = new LargeProto.StrokeInfoProto { PageId = strokeInfo.PageId };
                strokeInfoProto.Stroke.AddRange(strokeInfo.Stroke);
                SaveStrokeInfo(strokeInfoProto, needClearRealStroke);
            }

            if (!needClearRealStroke)
            {
                if (proto.RoomInfo?.PageState?.ExtraStrokeInfo != null)
                {
                    foreach (var strokeInfo in proto.RoomInfo.PageState.ExtraStrokeInfo)
                    {
                        LargeProto.StrokeInfoProto strokeInfoProto = new LargeProto.StrokeInfoProto { PageId = strokeInfo.PageId };
                        strokeInfoProto.Stroke.AddRange(strokeInfo.Stroke);
                        SaveStrokeInfo(strokeInfoProto, needClearRealStroke);
                    }
                }
            }
        }

        /// <summary>
        /// A small-room snapshot carries strokes only inside its page state. The main StrokeInfo is
        /// saved here, and SaveStrokeInfoInPageState then writes it again together with every extra
        /// page. That second call passes true, so real-time ink is cleared even when the caller
        /// passed false.
        /// </summary>
        private void InitStroke(SmallProto.RoomSnapshotProto proto, bool needClearRealTimeStroke)
        {
            SmallProto.StrokeInfoProto strokeInfoProto = new SmallProto.StrokeInfoProto { PageId = proto.RoomInfo.PageState.StrokeInfo.PageId };
            strokeInfoProto.Stroke.AddRange(proto.RoomInfo.PageState.StrokeInfo.Stroke);
            SaveStrokeInfo(strokeInfoProto, needClearRealTimeStroke);

            SaveStrokeInfoInPageState(proto.RoomInfo.PageState, true);
        }

        #endregion

        /// <summary>
        /// 追加一条笔迹
        /// </summary>
        /// <param name="strokeInfo"></param>
        public void AppendtrokeInfo(IStrokeInfoProto strokeInfo)
        {
            // Null input is ignored. Unlike SaveStrokeInfo, the strokes are appended without
            // clearing the page or the real-time preview.
            if (strokeInfo == null)
            {
                return;
            }

            UIHelper.RunInUIThread(() =>
            {
                CanvasModels
                    .GetOrAdd(strokeInfo.PageId, i => new PathCanvasModel())
                    .AddStrokes(strokeInfo.Stroke.ToList());
            });
        }

        /// <summary>
        /// Replaces the page's strokes and, by default, discards in-progress real-time ink, since a
        /// full stroke list supersedes the preview.
        /// </summary>
        public void SaveStrokeInfo(IStrokeInfoProto strokeInfo, bool needClearRealTimeStorke = true)
        {
            if (strokeInfo == null)
            {
                return;
            }

            UIHelper.RunInUIThread(() =>
            {
                if (needClearRealTimeStorke)
                {
                    ClearRealtimeStroke();
                }

                AddStroke(strokeInfo);
            });
        }

        /// <summary>
        /// The main StrokeInfo and each ExtraStrokeInfo entry replace the contents of their own
        /// pages.
        /// </summary>
        public void SaveStrokeInfoInPageState(IPageStateProto pageStateProto, bool needClearRealTimeStorke = true)
        {
            if (pageStateProto == null)
            {
                return;
            }

            UIHelper.RunInUIThread(() =>
            {
                if (needClearRealTimeStorke)
                {
                    ClearRealtimeStroke();
                }

                AddStroke(pageStateProto.StrokeInfo);
                foreach (var strokeInfo in pageStateProto.ExtraStrokeInfo)
                {
                    AddStroke(strokeInfo);
                }
            });
        }

        /// <summary>
        /// Must run on the UI thread, which every caller here arranges. ClearAll followed by
        /// AddStrokes makes this a replace, not an append.
        /// </summary>
        private void AddStroke(IStrokeInfoProto strokeInfo)
        {
            var canvasModel = CanvasModels
                .GetOrAdd(strokeInfo.PageId, i => new PathCanvasModel());
            canvasModel.ClearAll();
            canvasModel.AddStrokes(strokeInfo.Stroke.ToList());
        }

        /// <summary>
        /// NaN marks an omitted size. RedrawCurrentPage() uses CanvasDrawingUtils.CanvasWidth and
        /// CanvasHeight, while RedrawCurrentPage(800) keeps width 800 with the default height. The
        /// lasso is redrawn afterwards because its path is held apart from the page strokes.
        /// </summary>
        public void RedrawCurrentPage(double width = double.NaN, double height = double.NaN)
        {
            if (double.IsNaN(width))
            {
                width = CanvasDrawingUtils.CanvasWidth;
            }

            if (double.IsNaN(height))
            {
                height = CanvasDrawingUtils.CanvasHeight;
            }
                
            UIHelper.RunInUIThread(() =>
            {
                CanvasModels.GetOrAdd(CurrentPageId, i => new PathCanvasModel())
                    .RedrawStrokes(width, height);
                RedrawLassoStroke();
            });
        }

        #region MandateProto回调

        /// <summary>
        /// The payload is cast to the type matching CommandType, so a mismatched payload throws
        /// InvalidCastException; unlisted commands are ignored. Large and small commands that share
        /// an interface share a case.
        /// </summary>
        public void OnProtoMessage(ProtoMessage message)
        {
            IExtensible protoInstance = message.ProtoTuple.Proto;
            switch (message.CommandType)
            {
                case CommandType.SmallStudentEnterResult:
                    OnSmallEnterResult((SmallProto.StudentEnterResultProto)protoInstance);
                    break;
                case CommandType.LargeStudentEnterResult:
                    OnLessonEnterResult((LargeProto.StudentEnterResultProto)protoInstance);
                    break;
                case CommandType.LargeMentorEnterResult:
                    // A mentor enter result restores only strokes, not lasso state as the student
                    // enter results do.
                    SaveStrokeInfoInPageState(((LargeProto.MentorEnterResultProto)protoInstance).RoomInfo.PageState);
                    break;
                case CommandType.SmallPageState:
                    SaveStrokeInfoInPageState((SmallPageStateProto)protoInstance);
                    break;
                case CommandType.LargeStrokeInfo:
                case CommandType.SmallStrokeInfo:
                    SaveStrokeInfo((IStrokeInfoProto)protoInstance);
                    break;
                case CommandType.LargePageState:
                    SaveStrokeInfoInPageState((LargePageStateProto)protoInstance);
                    break;
                case CommandType.SmallStroke:
                case CommandType.LargeStroke:
                    OnStroke((IStrokeProto)protoInstance);
                    break;
                case CommandType.SmallRoomInfo:
                    SaveStrokeInfoInPageState(((SmallProto.RoomInfoProto)protoInstance).PageState);
                    break;
                case CommandType.LargeRealTimeStrokeHeader:
                case CommandType.SmallRealTimeStrokeHeader:
                    OnRealtimeStrokeHeader((IRealtimeStrokeHeaderProto)protoInstance);
                    break;
                case CommandType.LargeRealTimeStroke:
                case CommandType.SmallRealTimeStroke:
                    OnRealtimeStroke((IRealtimeStrokeProto)protoInstance);
                    break;
                case CommandType.LassoState:
                    OnLassoState((LassoStateProto)protoInstance);
                    break;
                case CommandType.LargeRoomSnapshot:
                    OnRoomSnapshot((LargeProto.RoomSnapshotProto)protoInstance);
                    break;
                case CommandType.SmallRoomSnapshot:
                    OnRoomSnapshot((SmallProto.RoomSnapshotProto)protoInstance);
                    break;
            }
        }

        /// <summary>
        /// Strokes are restored from the room's page state first, then the lasso outline from the
        /// same page state; the large-room handler below does the same.
        /// </summary>
        private void OnSmallEnterResult(SmallProto.StudentEnterResultProto studentEnterResult)
        {
            SaveStrokeInfoInPageState(studentEnterResult.RoomInfo.PageState);
            OnLassoState(studentEnterResult.RoomInfo.PageState.LassoState);
        }

        private void OnLessonEnterResult(LargeProto.StudentEnterResultProto studentEnterResult)
        {
            SaveStrokeInfoInPageState(studentEnterResult.RoomInfo.PageState);
            OnLassoState(studentEnterResult.RoomInfo.PageState.LassoState);
        }

        /// <summary>
        /// Lasso polygon points are kept so RedrawLassoStroke can rebuild the outline after a
        /// resize. OnLassoState fills them all at once, and real-time lasso points add to them
        /// batch by batch.
        /// </summary>
        public List<IPointProto> LassoPoints { get; set; } = new List<IPointProto>();

        /// <summary>
        /// Runs on the caller's thread, unlike the other handlers. A null or unavailable lasso just
        /// clears the outline. An available one stops real-time drawing, so later points are not
        /// drawn over the finished lasso, and passes true where the in-progress lasso passes false.
        /// </summary>
        public void OnLassoState(ILassoStateProto proto)
        {
            RealtimePath.Clear();
            LassoPoints.Clear();
            if (proto?.Available == true)
            {
                IsStartRealtimeStroke = false;
                LassoPoints.AddRange(proto.Point);
                var path = CanvasDrawingUtils.GetLassoPathWithPoints(proto.Point, true);
                RealtimePath.Add(path);
            }
        }

        /// <summary>
        /// Does nothing when no points are stored, so RealtimePath keeps any ink preview it holds.
        /// </summary>
        public void RedrawLassoStroke()
        {
            if (LassoPoints.Count > 0)
            {
                RealtimePath.Clear();
                var path = CanvasDrawingUtils.GetLassoPathWithPoints(LassoPoints, true);
                RealtimePath.Add(path);
            }
        }

        /// <summary>
        /// Headers for another page are skipped, leaving the existing real-time state as it was.
        /// </summary>
        private void OnRealtimeStrokeHeader(IRealtimeStrokeHeaderProto proto)
        {
            UIHelper.RunInUIThread(() =>
            {
                if (proto.CurrentPageId != CurrentPageId)
                {
                    return;
                }

                // Clearing first also resets the curve state, so a new stroke is not joined to the
                // previous one.
                ClearRealtimeStroke();
                IsStartRealtimeStroke = true;
                RealtimePenColor = proto.PenColor;
                IsRealTimeLasso = proto.Type == 1;
                LassoPoints.Clear();
            });
        }

        /// <summary>
        /// For a lasso, each batch appends to the stored points and rebuilds the whole outline. For
        /// ink, each batch becomes a separate Path appended to RealtimePath, kept continuous by the
        /// four curve fields passed by ref.
        /// </summary>
        private void OnRealtimeStroke(IRealtimeStrokeProto proto)
        {
            UIHelper.RunInUIThread(() =>
            {
                if (!IsStartRealtimeStroke)
                {
                    return;
                }

                if (IsRealTimeLasso)
                {
                    LassoPoints.AddRange(proto.PenPoint);
                    RealtimePath.Clear();
                    var path = CanvasDrawingUtils.GetLassoPathWithPoints(LassoPoints, false);
                    RealtimePath.Add(path);
                    return;
                }

                var drawingAttributes =
                    CanvasDrawingUtils.GetDrawingAttributes(PenType.BrushPen, RealtimePenColor, false);
                RealtimePath.Add(CanvasDrawingUtils.GetPathForWidthPoints(GetRealtimeStrokePoints(proto), drawingAttributes,
                    ref _prevBeginPoint, ref _prevDrawPoint, ref _prevDrawPointTuple, ref _currentControlPointTuple));
            });
        }

        /// <summary>
        /// These four fields carry curve state from one batch to the next through
        /// GetPathForWidthPoints; ClearRealtimeStroke resets them to null when a stroke starts or
        /// ends.
        /// </summary>
        private WidthPoint? _prevBeginPoint;

        private WidthPoint? _prevDrawPoint;

        Tuple<Point, Point> _prevDrawPointTuple;

        Tuple<Point, Point> _currentControlPointTuple;

        private List<WidthPoint> GetRealtimeStrokePoints(IRealtimeStrokeProto proto)
        {
            List<WidthPoint> strokePoints = new List<WidthPoint>();
            foreach (var point in proto.PenPoint)
            {
                strokePoints.Add(CanvasDrawingUtils.GetWidthPointFromProto(point, null));
            }
            return strokePoints;
        }

        /// <summary>
        /// A finished stroke replaces the real-time preview and is appended to its own page's
        /// model, which need not be the current page.
        /// </summary>
        private void OnStroke(IStrokeProto proto)
        {
            UIHelper.RunInUIThread(() =>
            {
                ClearRealtimeStroke();
                CanvasModels
                    .GetOrAdd(proto.CurrentPageId, i => new PathCanvasModel())
                    .AddStroke(proto);
            });
        }

        /// <summary>
        /// A Reset snapshot rebuilds everything from scratch; otherwise it is merged into the
        /// existing page models. The small-room overload follows the same rule.
        /// </summary>
        private void OnRoomSnapshot(LargeProto.RoomSnapshotProto proto)
        {
            if (proto.Reset)
            {
                UpdateRoomSnapshot(proto);
            }
            else
            {
                InitStroke(proto, false);
            }
        }

        private void OnRoomSnapshot(SmallProto.RoomSnapshotProto proto)
        {
            if (proto.Reset)
            {
                UpdateRoomSnapshot(proto);
            }
            else
            {
                InitStroke(proto, false);
            }
        }

        #endregion

        /// <summary>
        /// Clears everything, rebuilds the pages, restores the lasso, then points Strokes at the
        /// current page's new model. CurrentPageId is kept here, while the small-room version
        /// adopts the snapshot's page id.
        /// </summary>
        private void UpdateRoomSnapshot(LargeProto.RoomSnapshotProto proto)
        {
            if (proto == null)
            {
                return;
            }

            // Runs on the caller's thread, whereas the rebuild inside InitStroke is queued onto
            // the UI thread.
            ClearAllStrokes();
            InitStroke(proto, true);
            // The null-conditional on PageState turns a missing page state into a cleared lasso
            // instead of an exception; RoomInfo itself is still dereferenced.
            OnLassoState(proto.RoomInfo.PageState?.LassoState);
            UIHelper.RunInUIThread(() =>
                Strokes = CanvasModels.GetOrAdd(CurrentPageId, i => new PathCanvasModel()).Strokes);
        }

        private void UpdateRoomSnapshot(SmallProto.RoomSnapshotProto proto)
        {
            if (proto == null)
            {
                return;
            }

            ClearAllStrokes();
            InitStroke(proto, true);

            OnLassoState(proto.RoomInfo.PageState?.LassoState);

            // Goes through the setter, so it is ignored while CanUpdateCurrentPageId is false, and
            // the setter also rebinds Strokes.
            CurrentPageId = proto.RoomInfo.CurrentPageId;
        }

        #region 清空笔迹
        /// <summary>
        /// Resets the preview flags, the preview paths and the curve state, but leaves LassoPoints
        /// untouched.
        /// </summary>
        private void ClearRealtimeStroke()
        {
            IsRealTimeLasso = false;
            IsStartRealtimeStroke = false;
            RealtimePath.Clear();
            _prevBeginPoint = null;
            _prevDrawPoint = null;
            _prevDrawPointTuple = null;
            _currentControlPointTuple = null;
        }

        /// <summary>
        /// Strokes.Clear empties the currently bound collection before every page model is dropped.
        /// Strokes keeps that emptied collection until CurrentPageId or UpdateRoomSnapshot assigns
        /// a new one.
        /// </summary>
        public void ClearAllStrokes()
        {
            ClearRealtimeStroke();
            Strokes.Clear();
            CanvasModels.Clear();
        }

        #endregion

        /// <summary>
        /// Only SeekFinished is handled; other replay messages are ignored.
        /// </summary>
        public void OnReplayMessage(ReplayPlayerMessage message)
        {
            switch (message.MessageType)
            {
                case ReplayPlayerMessageType.SeekFinished:
                    OnSeekFinished(message.SimulateRoom);
                    break;
            }
        }

        /// <summary>
        /// The replay room state is turned into a snapshot and always applied through the reset
        /// path, so the canvas shows the seek position. Any other object type is ignored.
        /// </summary>
        public void OnSeekFinished(object simulateRoom)
        {
            if (simulateRoom is LargeReplaySimulateRoom largeReplaySimulateRoom)
            {
                UpdateRoomSnapshot(largeReplaySimulateRoom.ResultRoomSnapShot());
            }
            else if (simulateRoom is SmallReplaySimulateRoom smallReplaySimulateRoom)
            {
                UpdateRoomSnapshot(smallReplaySimulateRoom.ResultRoomSnapShot());
            }
        }
    }
}
