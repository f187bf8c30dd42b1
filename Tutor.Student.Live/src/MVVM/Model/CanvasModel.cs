/*
 * Keeps a drawing history of stroke commands and turns it into a drawable collection that
 * subclasses fill through AddStrokeToCanvas. New commands come in through AddStroke or AddStrokes.
 * Pen, clean-screen, erase and lasso commands are appended to the history. Undo and redo move
 * commands between the history list and a redo stack. ResetStrokes rebuilds the whole canvas from
 * a snapshot of the history, applying erasures, lasso offsets and the last clean-screen. The
 * history, the redo stack and the offset dictionary are guarded by one lock, and that lock is
 * re-entered when a drawing step inside a locked section calls ClonePaintCommands.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Tutor.Foundation.Util.Extension;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Proto.Interface;
using Tutor.Foundation.Stroke;

namespace Tutor.Student.MVVM.Model
{
    public abstract class CanvasModel<T>
        where T : IList, INotifyCollectionChanged, INotifyPropertyChanged
    {
        private readonly object _lock = new object();

        /// <summary>
        /// Applied commands in order; undo takes from the end and ResetStrokes replays the list.
        /// </summary>
        private readonly List<IStrokeProto> _paintCommandList;
        /// <summary>
        /// Redo stack of undone commands; AddPenCommand empties it, so a new drawing command
        /// discards any pending redo.
        /// </summary>
        private readonly Stack<IStrokeProto> _paintCommandStack;
        /// <summary>
        /// Total lasso displacement per stroke id, rebuilt from scratch on every ResetStrokes.
        /// </summary>
        private readonly Dictionary<long, VectorProto> _moveVectorDic;

        public PenType CurrentPenType { get; set; }

        public abstract T Strokes { get; }

        protected CanvasModel()
        {
            _paintCommandList = new List<IStrokeProto>();
            _paintCommandStack = new Stack<IStrokeProto>();
            _moveVectorDic = new Dictionary<long, VectorProto>();
            CurrentPenType = PenType.Ball;
        }

        public void ClearAll()
        {
            lock (_lock)
            {
                _paintCommandStack.Clear();
                _paintCommandList.Clear();
                _moveVectorDic.Clear();
                Strokes.Clear();
            }
        }

        public IEnumerable<IStrokeProto> PaintCommands
        {
            get
            {
                lock (_lock)
                {
                    // Returns the live list, not a copy; use ClonePaintCommands for a snapshot
                    // that later commands cannot change.
                    return _paintCommandList;
                }
            }
        }

        public IEnumerable<IStrokeProto> ClonePaintCommands()
        {
            lock (_lock)
            {
                return _paintCommandList.ToList();
            }
        }

        public bool CanUndo()
        {
            lock (_lock)
            {
                return _paintCommandList.Any();
            }
        }

        public bool CanRedo()
        {
            lock (_lock)
            {
                return _paintCommandStack.Any();
            }
        }

        public void AddStroke(IStrokeProto stroke)
        {
            AddStrokeCommand(stroke,true);
        }

        /// <summary>
        /// Each stroke is recorded without drawing, then one full rebuild draws them all, instead
        /// of one redraw per stroke.
        /// </summary>
        public void AddStrokes(List<IStrokeProto> strokes) {
            foreach (var eachStroke in strokes.ToList())
            {
                AddStrokeCommand(eachStroke,false);
            }
            ResetStrokes();
        }

        public void RedrawStrokes(double width, double height)
        {
            // The canvas size is set on the static CanvasDrawingUtils before the rebuild, so that
            // the rebuild converts points with the new size.
            CanvasDrawingUtils.CanvasWidth = width;
            CanvasDrawingUtils.CanvasHeight = height;
            ResetStrokes();
        }

        private T ResetStrokes() {
            Strokes.Clear();
            _moveVectorDic.Clear();
            var strokeList = ClonePaintCommands().ToList();
            var deletedStrokeIdSet = new HashSet<long>();
            foreach (var eachStroke in strokeList)
            {
                if (eachStroke.StrokeType == (int) StrokeType.EraseStroke &&
                    eachStroke.RelatedStrokeId.Any())
                {
                    // Erase ids are gathered from the whole history, including commands before the
                    // last clean-screen.
                    deletedStrokeIdSet.UnionWith(eachStroke.RelatedStrokeId);
                }
            }

            GenerateMoveVectorDic(strokeList);

            // 跳过erase all 之前的笔划。
            int indexErase = -1;
            // Finds the last clean-screen. The loop stops above index 0, but a clean-screen at
            // index 0 still works out: indexErase stays -1, replay starts at 0, and the
            // CleanScreen case clears an already empty Strokes.
            for (var index = strokeList.Count - 1; index > 0; index--)
            {
                if (strokeList[index].StrokeType == (int)StrokeType.CleanScreen)
                {
                    indexErase = index;
                    break;
                }
            }

            // Example: for [Pen 1, CleanScreen, Pen 2, Erase{2}, Pen 3], indexErase is 1. Replay
            // covers indices 2 to 4, skips Pen 2 because it was erased, and passes Erase and Pen 3
            // on to AddStrokeToCanvas.
            for (var index = indexErase + 1; index < strokeList.Count; index++)
            {
                var eachStroke = strokeList[index];
                VectorProto vector = null;
                if (eachStroke.StrokeIdSpecified && deletedStrokeIdSet.Contains(eachStroke.StrokeId))
                {
                    continue;
                }
                switch (eachStroke.StrokeType)
                {
                    case (int)StrokeType.CleanScreen:
                        Strokes.Clear();
                        break;
                    // Erase and lasso commands also land here and are handed to the subclass like
                    // pen strokes, together with any offset stored for their id.
                    default:
                        if (_moveVectorDic.ContainsKey(eachStroke.StrokeId))
                        {
                            vector = _moveVectorDic[eachStroke.StrokeId];
                        }
                        AddStrokeToCanvas(eachStroke, vector);
                        break;
                }
            }
            return Strokes;
        }

        private void AddStrokeCommand(IStrokeProto stroke, bool refresh)
        {
            // Undo and redo only change the history. Any other type outside the listed ones is
            // dropped without being recorded.
            switch ((StrokeType)stroke.StrokeType)
            {
                case StrokeType.Pen:
                case StrokeType.CleanScreen:
                case StrokeType.EraseStroke:
                case StrokeType.Lasso:
                    AddPenCommand(stroke,refresh);
                    break;
                case StrokeType.Undo:
                    AddUndoCommand(refresh);
                    break;
                case StrokeType.Redo:
                    AddRedoCommand(refresh);
                    break;
                default:
                    return;
            }
        }

        private void AddPenCommand(IStrokeProto stroke,bool refresh)
        {
            lock (_lock)
            {
                _paintCommandList.Add(stroke);
                _paintCommandStack.Clear();
                if (refresh)
                {
                    DrawPenCommand(stroke);
                }
            }
        }

        private void DrawPenCommand(IStrokeProto stroke)
        {
            switch (stroke.StrokeType)
            {
                case (int)StrokeType.EraseStroke:
                    // Erase and lasso change strokes drawn earlier, by removing or moving them, so
                    // the whole canvas must be rebuilt rather than appended to.
                    ResetStrokes();
                    break;
                case (int)StrokeType.CleanScreen:
                    Strokes.Clear();
                    break;
                case (int)StrokeType.Lasso:
                    ResetStrokes();
                    break;
                default:
                    AddStrokeToCanvas(stroke, null);
                    break;
            }
        }

        private void AddUndoCommand(bool refresh)
        {
            lock (_lock)
            {
                if (_paintCommandList.Any())
                {
                    var undoStroke = _paintCommandList.Last();
                    // A null last entry stops the undo before anything is moved to the redo stack.
                    if (undoStroke == null)
                    {
                        return;
                    }
                    _paintCommandStack.Push(undoStroke);
                    _paintCommandList.Remove(undoStroke);
                    if (refresh)
                    {
                        // Undoing a pen stroke removes only the last drawn item, which assumes
                        // that this item came from that stroke. Other command types need a full
                        // rebuild.
                        if (undoStroke.StrokeType == (int) StrokeType.Pen)
                        {
                            Strokes.RemoveAt(Strokes.Count - 1);
                        }
                        else
                        {
                            ResetStrokes();
                        }
                    }                  
                }
            }
        }

        private void AddRedoCommand(bool refresh)
        {
            lock (_lock)
            {
                if (_paintCommandStack.Any())
                {
                    var redoStroke = _paintCommandStack.Pop();
                    // Redo appends directly and leaves the rest of the redo stack in place, so
                    // several redos can follow in a row.
                    _paintCommandList.Add(redoStroke);
                    if (refresh)
                    {
                        DrawPenCommand(redoStroke);
                    }
                }
            }
        }

        // 对所有点击并拖动功能获得的偏移矢量进行相加，并存入字典
        private void GenerateMoveVectorDic(List<IStrokeProto> strokes) {
            // Example: two lassos on stroke 5 with displacements (3,4) and then (1,-2) leave (4,2)
            // for stroke 5.
            foreach (var eachStroke in strokes)
            {
                if (eachStroke.StrokeType == (int)StrokeType.Lasso)
                {
                    var strokeIdList = eachStroke.RelatedStrokeId;
                    if (strokeIdList.Any())
                    {
                        var vector = eachStroke.Displacement;
                        if (vector != null)
                        {
                            foreach (var eachStrokeId in strokeIdList)
                            {
                                if (_moveVectorDic.ContainsKey(eachStrokeId))
                                {
                                    var existVector = _moveVectorDic[eachStrokeId];
                                    existVector.X += vector.X;
                                    existVector.Y += vector.Y;
                                }
                                else
                                {
                                    // A new VectorProto is stored so that adding later offsets
                                    // does not change the lasso command's own Displacement.
                                    var newVector = new VectorProto() {X = vector.X, Y = vector.Y};
                                    _moveVectorDic[eachStrokeId] = newVector;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// vector is null when the stroke has no lasso offset.
        /// </summary>
        protected abstract void AddStrokeToCanvas(IStrokeProto stroke, VectorProto vector);
    }
}
