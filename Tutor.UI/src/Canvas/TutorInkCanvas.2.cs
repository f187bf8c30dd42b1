/*
 * Turns pen input on an InkCanvas into Bezier ink strokes, or into a lasso that selects strokes
 * the pen can then drag. A BezierDynamicRenderer calls the begin, move and end handlers. These
 * marshal to the UI thread, show a live preview, hit-test the lasso path and send new points in
 * throttled routed events. OnStrokeCollected then replaces the stroke InkCanvas collected with a
 * BezierStroke or a LassoStroke. SelectedStroke, the lasso bounds, the drag flags and the
 * transparent clones form shared state that RemoveLassoStroke resets. Erased strokes are cached
 * and reported together on the next stylus or mouse up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Input.StylusPlugIns;
using Tutor.Foundation.Stroke;
using Tutor.Foundation.Util.Logger;
using Tutor.UI.Control;
using GalaSoft.MvvmLight.Messaging;
using Tutor.Foundation.Util;
using Tutor.Logic.ViewModel;

namespace Tutor.UI.Canvas
{
    public class TutorInkCanvas : InkCanvas
    {
        /// <summary>
        /// Points of the lasso being drawn. OnStrokeBegin recreates it in Select mode, so the move,
        /// end and collect handlers expect begin to have run first.
        /// </summary>
        private StylusPointCollection _stylusPoints;
        /// <summary>
        /// Current selection; once a lasso is finished it also holds the LassoStroke itself, which
        /// the id getters filter out.
        /// </summary>
        public StrokeCollection SelectedStroke { get; set; } = new StrokeCollection();
        /// <summary>
        /// Exists only while a lasso is being drawn; each stroke it reports as crossed is added to
        /// SelectedStroke.
        /// </summary>
        private IncrementalStrokeHitTester _strokeIntersectTester;
        /// <summary>
        /// Start of the current 100 ms throttle window for Continue events.
        /// </summary>
        private DateTime _lastUpdateTime;
        /// <summary>
        /// How many entries of _realtimePoints have already gone out in a Continue event.
        /// </summary>
        private int _lastHandledCount;
        /// <summary>
        /// The single live preview element; each move swaps it for a new one.
        /// </summary>
        private UpdatableUIElement _preElement;

        /// <summary>
        /// Stylus position where a drag of the selection began; later positions minus this give the
        /// offset.
        /// </summary>
        private Point _mouseDownPt;
        /// <summary>
        /// Bounds of the current lasso, or Empty when none is known; used as the drag hit area.
        /// </summary>
        private Rect _lassoSelectedRect;

        private bool _stylusDrag;
        /// <summary>
        /// Setting this also passes the value to the renderer's StylusDraging when the renderer is
        /// a BezierDynamicRenderer. While true, the move and end handlers move the selection
        /// instead of drawing.
        /// </summary>
        private bool StylusDrag
        {
            get { return _stylusDrag; }
            set
            {
                _stylusDrag = value;
                var dy = DynamicRenderer as BezierDynamicRenderer;
                if (dy != null) dy.StylusDraging = _stylusDrag;
            }
        }

        /// <summary>
        /// Overlay that shows the selected strokes following the pen; it lives only from drag start
        /// to drag end.
        /// </summary>
        private UpdatableUIElement _selectedStrokeCanvas;
        private Vector _moveDirection;
        /// <summary>
        /// Set at drag end so the collected stroke of that same gesture is dropped instead of
        /// becoming a new lasso.
        /// </summary>
        private bool _afterDrag;

        private LassoStroke _lasso;

        /// <summary>
        /// Assigning a lasso also caches its bounds, which later decide whether a press starts a
        /// drag.
        /// </summary>
        private LassoStroke Lasso
        {
            get { return _lasso; }
            set
            {
                _lasso = value;
                _lassoSelectedRect = _lasso.GetBounds();
            }
        }

        #region registerStatic
        /// <summary>
        /// Registered under the name "Mode", with Ink as the default; changes go through
        /// OnInkModeChanged.
        /// </summary>
        public static readonly DependencyProperty InkModeProperty =
           DependencyProperty.Register("Mode",
               typeof(InkMode),
               typeof(TutorInkCanvas),
               new PropertyMetadata(InkMode.Ink, OnInkModeChanged));

        public InkMode Mode { get { return (InkMode)GetValue(InkModeProperty); } set { SetValue(InkModeProperty, value); } }

        /// <summary>
        /// Passes the new mode to the renderer. Switching to Ink also removes any lasso and raises
        /// LassoClosed if one was on the canvas.
        /// </summary>
        private static void OnInkModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var canvas = (TutorInkCanvas)d;
            InkMode newMode = (InkMode)e.NewValue;
            canvas.UpdateRenderMode(newMode);

            if (newMode == InkMode.Ink)
            {
                canvas.RemoveLassoStroke();
            }
        }

        /// <summary>
        /// The change callback runs only when a new list is assigned. Clearing the same list, as
        /// RemoveLassoStroke does, does not rebuild SelectedStroke.
        /// </summary>
        public static readonly DependencyProperty SelectedStrokeIdsProperty =
            DependencyProperty.Register("SelectedStrokeIds",
                                        typeof(List<long>),
                                        typeof(TutorInkCanvas),
                                        new PropertyMetadata(null, OnSelectedStrokeIdsChanged));
        public List<long> SelectedStrokeIds { get { return (List<long>)GetValue(SelectedStrokeIdsProperty); } set { SetValue(SelectedStrokeIdsProperty, value); } }

        private static void OnSelectedStrokeIdsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TutorInkCanvas)d).UpdateSelectedStroke((List<long>)e.NewValue);
        }

        /// <summary>
        /// The lasso and realtime begin and continue events bubble, so ancestors of the canvas can
        /// handle them too.
        /// </summary>
        private static readonly RoutedEvent LassoStrokeCollectedEvent =
            EventManager.RegisterRoutedEvent("LassoStrokeCollected", RoutingStrategy.Bubble, typeof(LassoStrokeCollectedHandler), typeof(TutorInkCanvas));
        public event LassoStrokeCollectedHandler LassoStrokeCollected
        {
            add { AddHandler(LassoStrokeCollectedEvent, value); }
            remove { RemoveHandler(LassoStrokeCollectedEvent, value); }
        }

        private static readonly RoutedEvent LassoClosedEvent =
            EventManager.RegisterRoutedEvent("LassoClosed", RoutingStrategy.Bubble, typeof(LassoClosedHandler), typeof(TutorInkCanvas));
        public event LassoClosedHandler LassoClosed
        {
            add { AddHandler(LassoClosedEvent, value); }
            remove { RemoveHandler(LassoClosedEvent, value); }
        }

        private static readonly RoutedEvent RealtimeStrokeBeginEvent =
            EventManager.RegisterRoutedEvent("RealtimeStrokeBegin", RoutingStrategy.Bubble, typeof(RealtimeStrokeBeginHandler), typeof(TutorInkCanvas));
        public event RealtimeStrokeBeginHandler RealtimeStrokeBegin
        {
            add { AddHandler(RealtimeStrokeBeginEvent, value); }
            remove { RemoveHandler(RealtimeStrokeBeginEvent, value); }
        }

        private static readonly RoutedEvent RealtimeStrokeContinueEvent =
            EventManager.RegisterRoutedEvent("RealtimeStrokeContinue", RoutingStrategy.Bubble, typeof(RealtimeStrokeContinueHandler), typeof(TutorInkCanvas));
        public event RealtimeStrokeContinueHandler RealtimeStrokeContinue
        {
            add { AddHandler(RealtimeStrokeContinueEvent, value); }
            remove { RemoveHandler(RealtimeStrokeContinueEvent, value); }
        }

        /// <summary>
        /// Direct routing: only handlers attached to this canvas receive RealtimeStrokeEnd.
        /// </summary>
        private static readonly RoutedEvent RealtimeStrokeEndEvent =
            EventManager.RegisterRoutedEvent("RealtimeStrokeEnd", RoutingStrategy.Direct, typeof(RealtimeStrokeEndHandler), typeof(TutorInkCanvas));
        public event RealtimeStrokeEndHandler RealtimeStrokeEnd
        {
            add { AddHandler(RealtimeStrokeEndEvent, value); }
            remove { RemoveHandler(RealtimeStrokeEndEvent, value); }
        }

        private static readonly RoutedEvent StrokesErasedEvent =
            EventManager.RegisterRoutedEvent("StrokesErasedEvent", RoutingStrategy.Bubble, typeof(StrokesErasedHandler), typeof(TutorInkCanvas));

        public event StrokesErasedHandler StrokesErased
        {
            add { AddHandler(StrokesErasedEvent, value); }
            remove { RemoveHandler(StrokesErasedEvent, value); }
        }

        /// <summary>
        /// Class handlers run for every instance, so any stylus or mouse up over a canvas flushes
        /// its erased-stroke cache.
        /// </summary>
        static TutorInkCanvas()
        {
            var style = typeof(TutorInkCanvas);
            EventManager.RegisterClassHandler(style, Stylus.StylusUpEvent, new StylusEventHandler(_OnDeviceUp<StylusEventArgs>));
            EventManager.RegisterClassHandler(style, Mouse.MouseUpEvent, new MouseButtonEventHandler(_OnDeviceUp<MouseButtonEventArgs>));
        }

        /// <summary>
        /// Generic so one method serves both stylus and mouse args; the args themselves are not
        /// read.
        /// </summary>
        private static void _OnDeviceUp<TEventArgs>(object sender, TEventArgs e)
            where TEventArgs : InputEventArgs
        {
            ((TutorInkCanvas)sender).CheckErasedEventEnd();
        }

        /// <summary>
        /// Strokes reported by StrokeErasing since the last device up.
        /// </summary>
        private readonly List<Stroke> _erasedStrokeCache = new List<Stroke>();
        /// <summary>
        /// Every width point of the current stroke; LatestPoints slices off the part not yet sent.
        /// </summary>
        private readonly List<WidthPoint> _realtimePoints = new List<WidthPoint>();
        #endregion

        /// <summary>
        /// Registers for hit-test messages, installs the Bezier renderer with its callbacks and
        /// picks the cursor: off with touch input, a pen cursor otherwise.
        /// </summary>
        public TutorInkCanvas()
        {
            Messenger.Default.Register<TutorInkCanvasHitTestMessage>(this, OnHitTestMessage);

            DynamicRenderer = new BezierDynamicRenderer
            {
                StrokeBeginHandler = OnStrokeBegin,
                StrokeMoveHandler = OnStrokeMove,
                StrokeEndHandler = OnStrokeEnd,
                RemoveSymmetryStrokeHandler = OnRemove,
            };

            StrokeErasing += OnStrokeErasing;
            Unloaded += TutorInkCanvas_Unloaded;
            Loaded += TutorInkCanvas_Loaded;
            if (DeviceUtil.HasTouchInput())
            {
                UseCustomCursor = false;
            }
            else
            {
                UseCustomCursor = true;
                Cursor = Cursors.Pen;
            }
        }

        /// <summary>
        /// Unloaded drops every Messenger registration of this canvas; Loaded restores the hit-test
        /// one.
        /// </summary>
        private void TutorInkCanvas_Unloaded(object sender, RoutedEventArgs e)
        {
            Messenger.Default.Unregister(this);
        }

        private void TutorInkCanvas_Loaded(object sender, RoutedEventArgs e)
        {
            // Unregistering first keeps the registration made in the constructor from being
            // doubled on the first load.
            Messenger.Default.Unregister<TutorInkCanvasHitTestMessage>(this);
            Messenger.Default.Register<TutorInkCanvasHitTestMessage>(this, OnHitTestMessage);
        }
        private void OnHitTestMessage(TutorInkCanvasHitTestMessage msg)
        {

            // A press on the image of an ImageButton named Undo, compared without case, leaves the
            // lasso in place.
            var image = (msg.Args.OriginalSource as Image);
            if (null != image)
            {
                bool? undoElement = (image.TemplatedParent as ImageButton)?.Name?.Equals("Undo", StringComparison.CurrentCultureIgnoreCase);
                if (undoElement == true)
                {
                    return;
                }
            }

            // Only mouse-button and touch args yield a position. Any other args type leaves the
            // point at (0,0), which counts as inside the canvas.
            Point point = new Point();
            var mouseArg = msg.Args as MouseButtonEventArgs;
            if (mouseArg != null)
            {
                point = mouseArg.GetPosition(this);
            }

            var stylusArg = msg.Args as TouchEventArgs;
            if (stylusArg != null)
            {
                point = stylusArg.GetTouchPoint(this).Position;
            }

            // The lasso is removed when the point falls outside the canvas, or when the press did
            // not land on an Adorner or an InkCanvas. During a drag nothing is removed.
            if ((point.X < 0) ||
                (point.Y < 0) ||
                (point.X > this.ActualWidth) ||
                (point.Y > this.ActualHeight) ||
                (!(msg.Args.OriginalSource is Adorner) && !(msg.Args.OriginalSource is InkCanvas)))
            {
                if (StylusDrag)
                {
                    return;
                }
                RemoveLassoStroke();
            }
        }

        /// <summary>
        /// Winding test: sums the signed angle each edge subtends at (x,y). For the square
        /// (0,0),(2,0),(2,2),(0,2) and point (1,1), each edge gives π/2, 2π in total, so the result
        /// is true. For (5,1) the sum is near 0, so it is false.
        /// </summary>
        public bool PointInPolygon(double x, double y, List<Point> points)
        {
            int wn = points.Count() - 1;
            // Needs at least one point. wn is the last index, so this first term covers the
            // closing edge from the last point back to the first.
            double ret = GetAngle(points[wn].X, points[wn].Y, x, y, points[0].X, points[0].Y);
            for (int i = 0; i < wn; i++)
            {
                ret += GetAngle(points[i].X, points[i].Y, x, y, points[i + 1].X, points[i + 1].Y);
            }
            // A 1 radian threshold separates about ±2π from about 0 and tolerates rounding;
            // Math.Abs makes the drawing direction irrelevant.
            return Math.Abs(ret) > 1;
        }

        /// <summary>
        /// B is the vertex: returns the signed angle from BA to BC in (-π, π], as atan2 of their
        /// cross and dot products.
        /// </summary>
        public double GetAngle(double ax, double ay, double bx, double by, double cx, double cy)
        {
            double dotProduct = DotProduct(ax, ay, bx, by, cx, cy);
            return Math.Atan2(CrossProductLength(ax, ay, bx, by, cx, cy), dotProduct);
        }

        /// <summary>
        /// Dot product of BA and BC, the cosine part of the angle.
        /// </summary>
        private double DotProduct(double ax, double ay, double bx, double by, double cx, double cy)
        {
            double BAx = ax - bx;
            double BAy = ay - by;
            double BCx = cx - bx;
            double BCy = cy - by;
            return (BAx * BCx + BAy * BCy);
        }

        /// <summary>
        /// Z component of BA × BC; its sign gives the turn direction.
        /// </summary>
        public double CrossProductLength(double ax, double ay, double bx, double by, double cx, double cy)
        {
            double BAx = ax - bx;
            double BAy = ay - by;
            double BCx = cx - bx;
            double BCy = cy - by;
            return (BAx * BCy - BAy * BCx);
        }

        /// <summary>
        /// Only BezierStroke ids are returned, so the lasso in SelectedStroke is left out.
        /// </summary>
        public long[] GetSelectedStrokeIds()
        {
            return SelectedStroke.ToList().FindAll(s => s is BezierStroke)
                .Select(stroke => (stroke as BezierStroke).StrokeId).ToArray();
        }

        /// <summary>
        /// Moves the strokes in place; false leaves the stylus tip shape untransformed.
        /// </summary>
        private void TranslateStrokes(StrokeCollection strokes, double x, double y)
        {
            var matrix = new Matrix();
            matrix.Translate(x, y);
            strokes.Transform(matrix, false);
        }

        /// <summary>
        /// Raises StrokesErased only if something was erased since the last lift, keeps only Bezier
        /// stroke ids, then empties the cache.
        /// </summary>
        private void CheckErasedEventEnd()
        {
            if (_erasedStrokeCache.Count > 0)
            {
                var args = new StrokesErasedEventArgs
                {
                    RoutedEvent = StrokesErasedEvent,
                    ErasedStrokesId = _erasedStrokeCache
                                    .FindAll(stroke => stroke is BezierStroke)
                                    .Select(stroke => (stroke as BezierStroke).StrokeId)
                                    .ToArray()
                };

                RaiseEvent(args);
                _erasedStrokeCache.Clear();
            }
        }

        /// <summary>
        /// Called at each stroke begin, so the points, the sent count and the throttle window all
        /// start fresh.
        /// </summary>
        private void ResetRealtimePointsCache()
        {
            _realtimePoints.Clear();
            _lastUpdateTime = DateTime.Now;
            _lastHandledCount = 0;
        }

        /// <summary>
        /// Returns true only when more than 100 ms have passed, and restarts the window when it
        /// does. From a reset at 0 ms, a call at 60 ms gives false and one at 130 ms gives true,
        /// with the next window starting at 130 ms.
        /// </summary>
        private bool NeedUpdate()
        {
            var current = DateTime.Now;
            var elapsed = current - _lastUpdateTime;
            if (elapsed > TimeSpan.FromMilliseconds(100))
            {
                _lastUpdateTime = current;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Swaps strokes by position: replacedStrokes[i] becomes withStrokes[i] at the same index,
        /// keeping drawing order. Different counts make it do nothing, and an entry no longer in
        /// Strokes is skipped.
        /// </summary>
        private void ReplaceStrokes(StrokeCollection replacedStrokes, StrokeCollection withStrokes)
        {
            if (replacedStrokes?.Count != withStrokes?.Count)
            {
                return;
            }

            for (int i = 0; i < replacedStrokes.Count; i++)
            {
                var indexToReplace = this.Strokes.IndexOf(replacedStrokes[i]);
                if (indexToReplace >= 0 && indexToReplace < this.Strokes.Count)
                {
                    Strokes.RemoveAt(indexToReplace);
                    Strokes.Insert(indexToReplace, withStrokes[i]);
                }
            }
        }

        /// <summary>
        /// Clearing Strokes first also removes any lasso, so RemoveLassoStroke finds none and
        /// raises no LassoClosed.
        /// </summary>
        public void Reset()
        {
            Strokes.Clear();
            RemoveLassoStroke(false);
            if (_selectedStrokeCanvas != null)
            {
                Children.Remove(_selectedStrokeCanvas);
                _selectedStrokeCanvas = null;
            }
        }

        /// <summary>
        /// Casts to BezierDynamicRenderer, the type the constructor installs.
        /// </summary>
        public void UpdateRenderMode(InkMode mode)
        {
            (DynamicRenderer as BezierDynamicRenderer).Mode = mode;
        }

        /// <summary>
        /// Rebuilds SelectedStroke in id order and skips ids with no matching BezierStroke. Any
        /// lasso on the canvas is added last; a null list selects no strokes.
        /// </summary>
        public void UpdateSelectedStroke(List<long> strokeIds)
        {
            SelectedStroke.Clear();
            var strokes = Strokes.ToList();
            foreach (var id in strokeIds ?? new List<long>())
            {
                var stroke = strokes.Find(s => (s is BezierStroke) && (s as BezierStroke).StrokeId == id);
                if (stroke != null)
                {
                    SelectedStroke.Add(stroke);
                }
            }

            var lassoStroke = strokes.Find(s => s is LassoStroke);
            if (lassoStroke != null)
            {
                SelectedStroke.Add(lassoStroke);
            }
        }

        /// <summary>
        /// Removes the live preview element on the UI thread.
        /// </summary>
        private void OnRemove()
        {
            if (_preElement != null)
            {
                UIHelper.RunInUIThread(() => { Children.Remove(_preElement); });
            }
        }

        /// <summary>
        /// Marshals to the UI thread before raising.
        /// </summary>
        private void RaiseStrokeEvent(RoutedEventArgs args)
        {
            UIHelper.RunInUIThread(() =>
            {
                // Begin and Continue go out while the stylus or mouse is over the canvas. Any
                // event goes out while the stylus is captured; otherwise it is dropped.
                if (((this.IsStylusOver || this.IsMouseOver) && (args.RoutedEvent == RealtimeStrokeBeginEvent || args.RoutedEvent == RealtimeStrokeContinueEvent))
                    || this.IsStylusCaptured)
                {
                    RaiseEvent(args);
                }
            });
        }

        /// <summary>
        /// The first point of the gesture decides: inside the lasso bounds starts a drag; anywhere
        /// else clears the old selection and starts a new lasso.
        /// </summary>
        private void InitHitTester(StylusPointCollection collection)
        {
            var first = collection.First();
            if (HitSelectedStrokeRect(first.X, first.Y))
            {
                _mouseDownPt = new Point(first.X, first.Y);
                StylusDrag = true;
                _selectedStrokeCanvas = new UpdatableUIElement();
                var strokesNeedDraw = SelectedStroke.Clone().OrderBy(s => (s as IStroke).StrokeId);
                _selectedStrokeCanvas.Redraw(dc =>
                {
                    foreach (var stroke in strokesNeedDraw)
                    {
                        // The lasso is drawn as a dashed 2-pixel outline, ink strokes as filled
                        // geometry in their own color.
                        if (stroke is LassoStroke)
                        {
                            var brush = new SolidColorBrush(stroke.DrawingAttributes.Color);
                            brush.Freeze();

                            var pen = new Pen(brush, 2);
                            pen.DashStyle = DashStyles.Dash;
                            pen.Freeze();

                            dc.DrawGeometry(null, pen, (stroke as LassoStroke).StrokeGeometry);
                        }
                        else
                        {
                            dc.DrawGeometry(new SolidColorBrush { Color = stroke.DrawingAttributes.Color }, null, (stroke as BezierStroke).StrokeGeometry);
                        }
                    }
                });
                Children.Add(_selectedStrokeCanvas);

                return;
            }

            // Raises LassoClosed if a lasso existed, then empties the selection before a new lasso
            // is drawn.
            RemoveLassoStroke();
            SelectedStroke.Clear();

            if (Mode == InkMode.Select)
            {
                // A 1×1 tip makes the tester follow the lasso line itself, so a stroke joins the
                // selection as soon as the line crosses it.
                EllipseStylusShape stylusShape = new EllipseStylusShape(1, 1, 0);
                _strokeIntersectTester = Strokes.GetIncrementalStrokeHitTester(stylusShape);
                _strokeIntersectTester.StrokeHit += StrokeIntersectTesterStrokeHit;
                AddPointsToStrokeIntersectHitTester(collection);
            }
        }

        /// <summary>
        /// If no bounds are cached, they are taken from any LassoStroke already on the canvas. The
        /// test uses the bounding box: with a lasso spanning (10,10) to (110,60), a press at
        /// (12,58) starts a drag even if that corner lies outside the lasso shape.
        /// </summary>
        public bool HitSelectedStrokeRect(double x, double y)
        {
            if (_lassoSelectedRect.IsEmpty)
            {
                var lasso = Strokes.ToList().Find(s => s is LassoStroke);

                if (lasso != null)
                {
                    _lassoSelectedRect = lasso.GetBounds();
                }
            }

            return _lassoSelectedRect.Contains(new Point(x, y));
        }

        /// <summary>
        /// Adds each crossed stroke once, however often the lasso path hits it.
        /// </summary>
        private void StrokeIntersectTesterStrokeHit(object sender, StrokeHitEventArgs e)
        {
            StrokeCollection strokesToErase = new StrokeCollection();
            StrokeCollection erasedPoints = e.GetPointEraseResults();
            strokesToErase.Add(e.HitStroke);
            if (!SelectedStroke.Contains(e.HitStroke))
            {
                SelectedStroke.Add(e.HitStroke);
            }
        }

        /// <summary>
        /// Feeds points only in Select mode and only while the tester is still valid.
        /// </summary>
        private void AddPointsToStrokeIntersectHitTester(StylusPointCollection stylusPoints)
        {
            if (Mode == InkMode.Select && _strokeIntersectTester?.IsValid == true)
            {
                _strokeIntersectTester.AddPoints(stylusPoints);
            }
        }

        /// <summary>
        /// Adds the last batch, then the lasso's first point, so the closing segment back to the
        /// start is hit-tested too. The tester is then unsubscribed, ended and released.
        /// </summary>
        private void StopStrokeIntersectTester(StylusPointCollection points)
        {
            if (_strokeIntersectTester != null)
            {
                _strokeIntersectTester.AddPoints(points);
                var first = _stylusPoints.First();
                _strokeIntersectTester.AddPoint(new Point(first.X, first.Y));

                _strokeIntersectTester.StrokeHit -= StrokeIntersectTesterStrokeHit;
                _strokeIntersectTester.EndHitTesting();
                _strokeIntersectTester = null;
            }
        }

        /// <summary>
        /// Transparent copies that hold the selected strokes' slots in Strokes during a drag; they
        /// are set at drag start and not cleared afterwards.
        /// </summary>
        private StrokeCollection _cloneStroke;
        public void RemoveLassoStroke(bool sendCloseLasso = true)
        {
            // Clears the preview and the drag overlay together.
            Children.Clear();
            // If a drag is still running, this puts the originals back in place of their
            // transparent clones. Once the clones are gone from Strokes, nothing is swapped.
            ReplaceStrokes(_cloneStroke, SelectedStroke);
            _lassoSelectedRect = Rect.Empty;
            SelectedStroke.Clear();
            SelectedStrokeIds?.Clear();
            StylusDrag = false;
            LassoStroke lassoStroke = null;

            // Only the first LassoStroke found is removed, and LassoClosed is raised only when one
            // was removed and sendCloseLasso is true.
            foreach (var stroke in Strokes)
            {
                if (stroke is LassoStroke)
                {
                    lassoStroke = (LassoStroke)stroke;
                    break;
                }
            }

            if (lassoStroke != null)
            {
                Strokes.Remove(lassoStroke);
                if (sendCloseLasso)
                {
                    RaiseEvent(new RoutedEventArgs { RoutedEvent = LassoClosedEvent });
                }
            }
        }

        /// <summary>
        /// Starts either a drag or a new stroke. Only InvalidCastException is caught and logged.
        /// </summary>
        private void OnStrokeBegin(RawStylusInput input)
        {
            try
            {
                UIHelper.RunInUIThread(
                       () =>
                       {
                           if (Mode == InkMode.Select)
                           {
                               _stylusPoints = new StylusPointCollection();
                               // Reformat converts the input to this collection's own point
                               // description so later batches can be appended.
                               _stylusPoints.Add(input.GetStylusPoints().Reformat(_stylusPoints.Description));
                               InitHitTester(input.GetStylusPoints());
                               // At drag start, the selected strokes in Strokes are swapped for
                               // transparent clones. These hide the originals but keep their slots
                               // while the overlay shows them moving. Drags return here without
                               // raising realtime events.
                               if (StylusDrag)
                               {
                                   _cloneStroke = SelectedStroke.Clone();
                                   foreach (var stroke in _cloneStroke)
                                   {
                                       stroke.DrawingAttributes.Color = Colors.Transparent;
                                   }
                                   ReplaceStrokes(SelectedStroke, _cloneStroke);
                                   return;
                               }
                           }

                           ResetRealtimePointsCache();

                           RaiseStrokeEvent(new RoutedEventArgs { RoutedEvent = RealtimeStrokeBeginEvent });
                       });
            }
            catch (InvalidCastException exception)
            {
                CommonLogger.Info(exception);
            }
        }

        /// <summary>
        /// Handles each batch of renderer points on the UI thread.
        /// </summary>
        private void OnStrokeMove(List<WidthPoint> points, Geometry g, RawStylusInput input)
        {
            UIHelper.RunInUIThread(() =>
            {
                if (StylusDrag)
                {
                    if (_selectedStrokeCanvas != null)
                    {
                        // During a drag, the overlay is offset by the newest point minus the start
                        // point. A start at (100,50) and a newest point of (160,40) give (60,-10).
                        var position = new Point(points.Last().X, points.Last().Y);
                        var translate = _selectedStrokeCanvas.RenderTransform as TranslateTransform;
                        if (translate == null)
                        {
                            translate = new TranslateTransform();
                            _selectedStrokeCanvas.RenderTransform = translate;
                        }
                        translate.X = position.X - _mouseDownPt.X;
                        translate.Y = position.Y - _mouseDownPt.Y;
                    }
                    return;
                }

                var inSelectMode = Mode == InkMode.Select;
                // In Select mode, points go to the lasso path and the hit tester, and the preview
                // drawn below stays empty.
                if (inSelectMode)
                {
                    _stylusPoints.Add(input.GetStylusPoints().Reformat(_stylusPoints.Description));
                    AddPointsToStrokeIntersectHitTester(input.GetStylusPoints());
                }

                // In Ink mode, the renderer's geometry is filled and outlined 1 pixel wide in the
                // renderer's color, replacing the previous preview.
                UpdatableUIElement element = new UpdatableUIElement();

                element.Redraw(dc =>
                {
                    if (!inSelectMode && g != null)
                    {
                        var brush = new SolidColorBrush(DynamicRenderer.DrawingAttributes.Color);
                        var pen = new Pen(brush, 1);
                        dc.DrawGeometry(brush, pen, g);
                    }
                });

                if (_preElement != null)
                {
                    Children.Remove(_preElement);
                }
                _preElement = element;
                Children.Add(element);

                // Points are always collected, but a Continue event goes out at most about once
                // per 100 ms, carrying only unsent points.
                _realtimePoints.AddRange(points);
                if (NeedUpdate())
                {
                    var latestPoints = LatestPoints();
                    if (latestPoints.Length != 0)
                    {
                        RaiseStrokeEvent(new RealtimeStrokeNewPointsEventArgs { RoutedEvent = RealtimeStrokeContinueEvent, LatestPoints = latestPoints });
                    }
                }
            });
        }

        /// <summary>
        /// Finishes a drag or flushes the last points of a stroke.
        /// </summary>
        private void OnStrokeEnd(List<WidthPoint> points, RawStylusInput input)
        {
            UIHelper.RunInUIThread(() =>
            {
                if (StylusDrag)
                {
                    if (_selectedStrokeCanvas != null)
                    {
                        var position = input.GetStylusPoints().Last();
                        // The final offset is scaled by the canvas size: a move of (60,-10) on a
                        // 600×400 canvas gives a Direction of (0.1,-0.025).
                        _moveDirection = new Vector(position.X - _mouseDownPt.X, position.Y - _mouseDownPt.Y);
                        var items = SelectedStroke.Clone();
                        TranslateStrokes(items, _moveDirection.X, _moveDirection.Y);
                        // Moved copies of the untouched selection replace the transparent clones,
                        // so the strokes land at their new place in their old slots.
                        ReplaceStrokes(_cloneStroke, items);
                        var eventArgs = new LassoStrokeCollectedEventArgs
                        {
                            RoutedEvent = LassoStrokeCollectedEvent,
                            SelectedStrokeIds = GetSelectedStrokeIds(),
                            Direction = new Vector(_moveDirection.X / ActualWidth, _moveDirection.Y / ActualHeight)
                        };

                        // Set before raising, so the stroke InkCanvas collects for this gesture is
                        // ignored.
                        _afterDrag = true;

                        RaiseEvent(eventArgs);
                        // false: closes the lasso after the drag without raising LassoClosed.
                        RemoveLassoStroke(false);

                        Children.Remove(_selectedStrokeCanvas);
                        StylusDrag = false;
                        _selectedStrokeCanvas = null;
                    }
                    return;
                }

                if (Mode == InkMode.Select)
                {
                    _stylusPoints.Add(input.GetStylusPoints().Reformat(_stylusPoints.Description));

                    StopStrokeIntersectTester(input.GetStylusPoints());
                    var first = _stylusPoints.First();
                    // Appends the lasso's first point to the reported points so receivers get a
                    // closed path.
                    points.Add(CanvasDrawingUtils.GetWidthPointFromStylus(first));
                }

                if (_preElement != null)
                {
                    Children.Remove(_preElement);
                }

                // This final Continue sends every point the throttle held back; no separate end
                // event is raised here.
                _realtimePoints.AddRange(points);

                var latestPoints = LatestPoints();
                if (latestPoints.Length != 0)
                {
                    RaiseStrokeEvent(new RealtimeStrokeNewPointsEventArgs { RoutedEvent = RealtimeStrokeContinueEvent, LatestPoints = latestPoints });
                }
            });
        }

        /// <summary>
        /// Replaces the stroke InkCanvas collected with a lasso or a BezierStroke.
        /// </summary>
        protected override void OnStrokeCollected(InkCanvasStrokeCollectedEventArgs e)
        {
            // InkCanvas has already added its own stroke; it is removed so only the custom stroke
            // built below stays.
            Strokes.Remove(e.Stroke);

            // While any lasso exists, a collected stroke is discarded without an event.
            if (SelectedStroke.ToList().Exists(s => s is LassoStroke) || Strokes.ToList().Exists(s => s is LassoStroke))
            {
                return;
            }

            if (_afterDrag)
            {
                _afterDrag = false;
                return;
            }

            if (Mode == InkMode.Select)
            {
                // Closes the lasso by repeating its first point.
                _stylusPoints.Add(_stylusPoints.First());
                var lasso = new LassoStroke(_stylusPoints.Clone(), new DrawingAttributes { Color = CanvasDrawingUtils.LassoColor, Height = 2, Width = 2 });
                Lasso = lasso;
                var seletectedStrokes = SelectedStroke.Select(s => s as BezierStroke).ToList();
                var points = Lasso.StylusPoints.Select(p => new Point(p.X, p.Y)).ToList();
                // A stroke not already selected, compared by StrokeId, is selected only if every
                // one of its Bezier points lies inside the lasso; one point outside leaves it out.
                foreach (var s in Strokes.ToList().FindAll(s => !seletectedStrokes.Exists(ss => ss.StrokeId == (s as BezierStroke).StrokeId)))
                {
                    var result = true;
                    foreach (var p in s.GetBezierStylusPoints())
                    {
                        if (!PointInPolygon(p.X, p.Y, points))
                        {
                            result = false;
                            break;
                        }
                    }
                    if (result && !SelectedStroke.Contains(s))
                    {
                        SelectedStroke.Add(s);
                    }
                }

                // Added after the loop so the lasso is never tested against itself;
                // base.OnStrokeCollected then raises StrokeCollected for it.
                Strokes.Add(lasso);
                SelectedStroke.Add(lasso);
                var lassoArgs = new InkCanvasStrokeCollectedEventArgs(lasso);
                base.OnStrokeCollected(lassoArgs);
                return;
            }
            else
            {
                // The ink stroke's points go out in RealtimeStrokeEnd before the stored stroke is
                // built.
                var args = new RealtimeStrokeFinishedEventArgs
                {
                    RoutedEvent = RealtimeStrokeEndEvent,
                    RealtimePoints = e.Stroke.StylusPoints.Select(CanvasDrawingUtils.GetWidthPointFromStylus).ToArray()
                };
                RaiseEvent(args);

                // Built from args.RealtimePoints after the event, so it uses whatever array the
                // args hold then. Ticks give ids that grow with creation time.
                var stroke = new BezierStroke(new StylusPointCollection(args.RealtimePoints.Select(CanvasDrawingUtils.GetStylusPointFromWidthPoint)), e.Stroke.DrawingAttributes)
                {
                    StrokeId = DateTime.Now.Ticks
                };
                Strokes.Add(stroke);

                var collectedArgs = new InkCanvasStrokeCollectedEventArgs(stroke);
                base.OnStrokeCollected(collectedArgs);
            }
        }

        /// <summary>
        /// Only caches the stroke; the event waits for the next stylus or mouse up.
        /// </summary>
        private void OnStrokeErasing(object sender, InkCanvasStrokeErasingEventArgs e)
        {
            _erasedStrokeCache.Add(e.Stroke);
        }

        /// <summary>
        /// Returns the points added since the last call and marks them as sent. With 30 points and
        /// 12 sent, it returns the last 18 and sets the count to 30; with nothing new it returns an
        /// empty array.
        /// </summary>
        private WidthPoint[] LatestPoints()
        {
            WidthPoint[] points = null;
            if (_realtimePoints.Count > _lastHandledCount)
            {
                points = _realtimePoints.Skip(_lastHandledCount).Take(_realtimePoints.Count - _lastHandledCount).ToArray();
                _lastHandledCount = _realtimePoints.Count;
            }

            return points ?? new WidthPoint[0];
        }
    }
}
