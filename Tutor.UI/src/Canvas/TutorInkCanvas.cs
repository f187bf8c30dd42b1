/*
 * Extends the WPF InkCanvas so pen input either draws ink or, in select mode, draws a lasso that
 * selects strokes that can then be dragged. A BezierDynamicRenderer calls the begin, move and end
 * handlers, which run their work through UIHelper.RunInUIThread. Those handlers draw a live
 * preview, collect points and raise routed events with the new points about every 100 ms.
 * OnStrokeCollected then swaps the InkCanvas's own stroke for a BezierStroke or a LassoStroke.
 * SelectedStroke, the cached lasso bounds and the drag fields make up the shared selection state,
 * and RemoveLassoStroke resets all of it. Strokes removed by the eraser are cached and reported in
 * one event when the stylus or mouse is lifted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Input.StylusPlugIns;
using System.Windows.Media;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Messaging;
using Tutor.Foundation.Stroke;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.ViewModel;
using Tutor.UI.Control;
using WidthPoint = Tutor.Foundation.Stroke.WidthPoint;

namespace Tutor.UI.Canvas
{
    public class TutorInkCanvas : InkCanvas
    {
        /// <summary>
        /// Lasso path in select mode, rebuilt on each stroke begin and closed in OnStrokeCollected
        /// by appending its first point again; the hit tester and the lasso need it, so select-mode
        /// handlers assume OnStrokeBegin has run first.
        /// </summary>
        private StylusPointCollection _stylusPoints;
        /// <summary>
        /// Incremental hit tester that exists only while a lasso is being drawn; strokes it reports
        /// as crossed by the lasso path join SelectedStroke.
        /// </summary>
        private IncrementalStrokeHitTester _strokeIntersectTester;
        /// <summary>
        /// Number of entries in _realtimePoints already sent in a RealtimeStrokeContinue event, so
        /// each event carries only the points added since the last one.
        /// </summary>
        private int _lastHandledCount;
        
        /// <summary>
        /// Most recent live preview element; each move replaces it, so at most one preview sits in
        /// Children.
        /// </summary>
        private UpdatableUIElement _preElement;
       
        /// <summary>
        /// Point where a drag of the selection started, used to turn later points into a move
        /// offset.
        /// </summary>
        private Point _mouseDownPt = new Point();
       
        private bool _stylusDrag;
        /// <summary>
        /// Setting this also passes the value to the renderer's StylusDraging when the renderer is
        /// a BezierDynamicRenderer; while true, the move and end handlers move the selection
        /// instead of drawing.
        /// </summary>
        private bool StylusDrag
        {
            get => _stylusDrag;
            set
            {
                _stylusDrag = value;
                var render = DynamicRenderer as BezierDynamicRenderer;
                if (render != null)
                {
                    render.StylusDraging = _stylusDrag;
                }
            }
        }


        /// <summary>
        /// Overlay holding a picture of the selected strokes that follows the pen during a drag; it
        /// exists only between drag start and drag end.
        /// </summary>
        private UpdatableUIElement _selectedStrokeCanvas;

        private Vector _moveDirection;
        /// <summary>
        /// Set when a drag ends so the OnStrokeCollected call that follows for the same gesture is
        /// discarded instead of becoming a lasso.
        /// </summary>
        private bool _afterDrag;
        
        private LassoStroke _lasso;

        /// <summary>
        /// Assigning a lasso also caches its bounds in _lassoSelectedRect, which
        /// HitSelectedStrokeRect uses to decide whether a new stroke starts a drag.
        /// </summary>
        private LassoStroke Lasso
        {
            get => _lasso;
            set
            {
                _lasso = value;
                _lassoSelectedRect = _lasso.GetBounds();
            }
            
        }


    
        /// <summary>
        /// Strokes currently selected, including the LassoStroke itself once the lasso is finished.
        /// </summary>
        public StrokeCollection SelectedStroke { get; set; } = new StrokeCollection();

        /// <summary>
        /// Registered under the name "Mode"; changing it goes through OnInkModeChanged.
        /// </summary>
        public static readonly DependencyProperty InkModeProperty =
            DependencyProperty.Register("Mode", typeof(InkMode), typeof(TutorInkCanvas), new PropertyMetadata(InkMode.Ink,OnInkModeChanged));

        public InkMode Mode
        {
            get => (InkMode)GetValue(InkModeProperty);
            set => SetValue(InkModeProperty, value);
        }
        
        /// <summary>
        /// Passes the new mode to the renderer; switching to Ink also drops any lasso and raises
        /// LassoClosed if a lasso was present.
        /// </summary>
        private static void OnInkModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var canvas = (TutorInkCanvas)d;
            var nIInkMode = (InkMode)e.NewValue;
            canvas.UpdateRenderMode(nIInkMode);
            if (nIInkMode == InkMode.Ink)
            {
                canvas.RemoveLassoStroke(true);
            }
        }

        
        /// <summary>
        /// The change callback runs only when a new list is assigned; adding to or clearing the
        /// same list instance, as RemoveLassoStroke does, does not rebuild SelectedStroke.
        /// </summary>
        public static readonly DependencyProperty SelectedStrokeIdsProperty =
            DependencyProperty.Register("SelectedStrokeIds", typeof(List<long>), typeof(TutorInkCanvas), new PropertyMetadata(null,OnSelectedStrokeIdsChanged));

        public List<long> SelectedStrokeIds
        {
            get => (List<long>)GetValue(SelectedStrokeIdsProperty);
            set => SetValue(SelectedStrokeIdsProperty, value);
        }
        
        private static void OnSelectedStrokeIdsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var canvas = (TutorInkCanvas)d;
            canvas.UpdateSelectedStroke((List<long>)e.NewValue);
        }
        
        /// <summary>
        /// Time the last RealtimeStrokeContinue batch was allowed through NeedUpdate; reset at
        /// every stroke begin.
        /// </summary>
        private DateTime _lastUpdateTime = DateTime.Now;

        #region 框选自定义事件
        public event LassoStrokeCollectedHandler LassoStrokeCollected
        {
            add => AddHandler(LassoStrokeCollectedEvent, value);
            remove => RemoveHandler(LassoStrokeCollectedEvent, value);
        }

        /// <summary>
        /// Direct routing: only handlers attached to this canvas receive it.
        /// </summary>
        private static readonly RoutedEvent LassoStrokeCollectedEvent = EventManager.RegisterRoutedEvent(
            "LassoStrokeCollected", RoutingStrategy.Direct, typeof(LassoStrokeCollectedHandler), typeof(TutorInkCanvas));
        
        public event LassoClosedHandler LassoClosed
        {
            add => AddHandler(LassoClosedEvent, value);
            remove => RemoveHandler(LassoClosedEvent, value);
        }

        private static readonly RoutedEvent LassoClosedEvent = EventManager.RegisterRoutedEvent(
            "LassoClosed", RoutingStrategy.Direct, typeof(LassoClosedHandler), typeof(TutorInkCanvas));

        #endregion
        
        #region 自定义笔画事件

        public event RealtimeStrokeBeginHandler RealtimeStrokeBegin
        {
            add => AddHandler(RealtimeStrokeBeginEvent, value);
            remove => RemoveHandler(RealtimeStrokeBeginEvent, value);
        }
        
        
        private static readonly RoutedEvent RealtimeStrokeBeginEvent = EventManager.RegisterRoutedEvent(
            "RealtimeStrokeBegin", RoutingStrategy.Direct, typeof(RealtimeStrokeBeginHandler), typeof(TutorInkCanvas));
        
        
        public event RealtimeStrokeContinueHandler RealtimeStrokeContinue
        {
            add => AddHandler(RealtimeStrokeContinueEvent, value);
            remove => RemoveHandler(RealtimeStrokeContinueEvent, value);
        }
        
        
        private static readonly RoutedEvent RealtimeStrokeContinueEvent = EventManager.RegisterRoutedEvent(
            "RealtimeStrokeContinue", RoutingStrategy.Direct, typeof(RealtimeStrokeContinueHandler), typeof(TutorInkCanvas));
        
            
        public event RealtimeStrokeEndHandler RealtimeStrokeEnd
        {
            add => AddHandler(RealtimeStrokeEndEvent, value);
            remove => RemoveHandler(RealtimeStrokeEndEvent, value);
        }
        
        /// <summary>
        /// Unlike the other stroke events this one bubbles, so ancestors of the canvas can also
        /// handle it.
        /// </summary>
        private static readonly RoutedEvent RealtimeStrokeEndEvent = EventManager.RegisterRoutedEvent(
            "RealtimeStrokeEnd", RoutingStrategy.Bubble, typeof(RealtimeStrokeEndHandler), typeof(TutorInkCanvas));
         
        #endregion

        #region 橡皮擦掉笔画事件

        public event StrokesErasedHandler StrokesErased
        {
            add => AddHandler(StrokesErasedEvent, value);
            remove => RemoveHandler(StrokesErasedEvent, value);
        }
        
        private static readonly RoutedEvent StrokesErasedEvent = EventManager.RegisterRoutedEvent(
            "StrokesErasedEvent", RoutingStrategy.Direct, typeof(StrokesErasedHandler), typeof(TutorInkCanvas));
        
        /// <summary>
        /// Strokes reported by StrokeErasing during one eraser gesture; they are flushed as one
        /// StrokesErased event when the device is lifted.
        /// </summary>
        private readonly List<Stroke> _erasedStrokeCache = new List<Stroke>();

        #endregion

        #region 实时笔画数据对象
         
        /// <summary>
        /// Every width point produced by the current stroke; LatestPoints slices off the part not
        /// yet reported.
        /// </summary>
        private readonly List<WidthPoint> _realtimePoints = new List<Tutor.Foundation.Stroke.WidthPoint>();
        #endregion

        #region 框选相关计算
        
        /// <summary>
        /// Bounding box of the current lasso, or Empty when there is none; it is a rectangle, not
        /// the lasso shape.
        /// </summary>
        private Rect _lassoSelectedRect = Rect.Empty;

        /// <summary>
        /// The class handlers for stylus up and mouse up run for every instance, so any lift of the
        /// device flushes the erased-stroke cache.
        /// </summary>
        static TutorInkCanvas()
        {
            var type = typeof(TutorInkCanvas);
            EventManager.RegisterClassHandler(type, Stylus.StylusUpEvent, new StylusEventHandler(_OnDeviceUp<StylusEventArgs>));
            EventManager.RegisterClassHandler(type, Mouse.MouseUpEvent, new MouseButtonEventHandler(_OnDeviceUp<MouseButtonEventArgs>));
        }

        /// <summary>
        /// Generic so one method can serve both StylusEventArgs and MouseButtonEventArgs; the args
        /// are not read.
        /// </summary>
        private static void _OnDeviceUp<TEventArgs>(object sender, TEventArgs e) where TEventArgs : InputEventArgs
        {
            var canvas = ((TutorInkCanvas)sender);
            canvas.CheckErasedEventEnd();
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// Registers for hit-test messages, installs the Bezier renderer with its callbacks and
        /// picks the cursor: with touch input present the custom cursor is off, otherwise a pen
        /// cursor is shown.
        /// </summary>
        public TutorInkCanvas()
        {
            Messenger.Default.Register<TutorInkCanvasHitTestMessage>(this, OnHitTestMessage);
            DynamicRenderer = new BezierDynamicRenderer()
            {
                StrokeBeginHandler = OnStrokeBegin,
                StrokeMoveHandler = OnStrokeMove,
                StrokeEndHandler = OnStrokeEnd,
                RemoveSymmetryStrokeHandler = OnRemove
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
        /// Unloaded drops the registration; Loaded registers again, so a reloaded canvas gets
        /// hit-test messages once more.
        /// </summary>
        private void TutorInkCanvas_Unloaded(object sender, RoutedEventArgs e)
        {
            Messenger.Default.Unregister(this);
        }

        private void TutorInkCanvas_Loaded(object sender, RoutedEventArgs e)
        {
            Messenger.Default.Unregister<TutorInkCanvasHitTestMessage>(this);
            Messenger.Default.Register<TutorInkCanvasHitTestMessage>(this, OnHitTestMessage);
        }

        #endregion


       

      

        
        
        
        
        /// <summary>
        /// 若点击的地方不在画面内，移除框选框
        /// </summary>
        /// <param name="msg"></param>
        private void OnHitTestMessage(TutorInkCanvasHitTestMessage msg)
        {
            // A press on the image inside an ImageButton named Undo, compared without case, leaves
            // the lasso in place.
            var  img = msg.Args.OriginalSource as Image;
            if (img != null)
            {
                if (img.TemplatedParent is ImageButton button && button.Name?.Equals("Undo",StringComparison.OrdinalIgnoreCase) == true)
                {
                    return;
                }
            }

            // Only mouse-button and touch args give a position; any other args type leaves pt at
            // (0,0), which counts as inside the canvas.
            Point pt = default(Point);
            if (msg.Args is MouseButtonEventArgs)
            {
                pt = ((MouseButtonEventArgs)msg.Args).GetPosition(this);
            }
            if (msg.Args is TouchEventArgs)
            {
                pt = ((TouchEventArgs) msg.Args).GetTouchPoint(this).Position;
            }
            // The lasso is removed when the point is outside the canvas bounds or when the press
            // did not land on an Adorner or an InkCanvas. For example, a click on a toolbar button
            // over the canvas still removes it. During a drag nothing is removed.
            if (pt.X < 0 || pt.Y < 0 || pt.X > ActualWidth || pt.Y > ActualHeight ||
                !(msg.Args.OriginalSource is Adorner || msg.Args.OriginalSource is System.Windows.Controls.InkCanvas))
            {
                if (StylusDrag) return;
                RemoveLassoStroke();
            }
        }

        /// <summary>
        /// 判断点是否在闭合区域内
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="points"></param>
        /// <returns></returns>
        public bool PointInPolygon(double x, double y, List<Point> points)
        {
            // Needs at least one point; len is the index of the last point, so the first angle
            // covers the closing edge from the last point back to the first.
            var len = points.Count() - 1;

            // Sums the signed angle that each polygon edge subtends at (x,y). For a point inside,
            // the sum is about ±2π; for a point outside, it is about 0. Example: square
            // (0,0),(2,0),(2,2),(0,2) and point (1,1) give π/2 per edge, 2π in total, so the
            // result is true; for (5,1) the sum is near 0, so the result is false.
            double angles = GetAngle(points[len].X, points[len].Y, x, y, points[0].X, points[0].Y);

            for (var i = 0; i < len; i++)
            {
                angles += GetAngle(points[i].X, points[i].Y, x, y, points[i + 1].X, points[i + 1].Y);
            }
            
            // A threshold of 1 radian separates the two cases and tolerates rounding; the
            // direction the polygon was drawn in does not matter because of Math.Abs.
            return Math.Abs(angles) > 1;
        }


        /// <summary>
        /// B is the vertex: returns the signed angle from vector BA to vector BC in (-π, π], using
        /// atan2 of their cross and dot products.
        /// </summary>
        public double GetAngle(double ax, double ay, double bx, double by, double cx, double cy)
        {
            // 求出向量点乘
            double dot = DotProduct(ax, ay, bx, by, cx, cy);
            // 求出向量叉乘
            return Math.Atan2(CrossProductLength(ax, ay, bx, by, cx, cy), dot);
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
            return BAx * BCx + BAy * BCy;
        }

        /// <summary>
        /// Z component of the cross product of BA and BC; its sign gives the turn direction,
        /// positive for counterclockwise in a y-up frame.
        /// </summary>
        public double CrossProductLength(double ax, double ay, double bx, double by, double cx, double cy)
        {
            double BAx = ax - bx;
            double BAy = ay - by;
            double BCx = cx - bx;
            double BCy = cy - by;
            return BAx * BCy - BAy * BCx;
        }


        /// <summary>
        /// 获取被选中笔画ID
        /// </summary>
        /// <returns></returns>
        public long[] GetSelectedStrokeIds()
        {
             // Only BezierStroke ids are returned, so the lasso stroke in SelectedStroke is left
             // out.
             return SelectedStroke.ToList().FindAll(s => s is BezierStroke).Select(stroke => ((BezierStroke) stroke).StrokeId).ToArray();
        }
        
        /// <summary>
        /// Moves the given strokes in place by (x, y); false leaves the stylus tip shape
        /// untransformed.
        /// </summary>
        private void TranslateStrokes(StrokeCollection strokes, double x, double y)
        {
            var transform = new Matrix();
            transform.Translate(x, y);
            strokes.Transform(transform, false);
        }

        /// <summary>
        /// Raises StrokesErased only if something was erased since the last lift; non-Bezier
        /// strokes are dropped from the id list, and the cache is emptied either way.
        /// </summary>
        private void CheckErasedEventEnd()
        {
            if (_erasedStrokeCache.Count > 0)
            {
                RaiseEvent(new StrokesErasedEventArgs
                {
                    RoutedEvent = StrokesErasedEvent,
                    ErasedStrokesId = _erasedStrokeCache.FindAll(stroke => stroke is BezierStroke).Select(stroke => ((BezierStroke) stroke).StrokeId).ToArray()
                });
                _erasedStrokeCache.Clear();
            }
        }

        /// <summary>
        /// Called at every stroke begin so the point count, the sent count and the 100 ms timer all
        /// start fresh for the new stroke.
        /// </summary>
        private void ResetRealtimePointsCache()
        {
            _realtimePoints.Clear();
            _lastUpdateTime = DateTime.Now;
            _lastHandledCount = 0;
        }

        /// <summary>
        /// Throttle: returns true at most once per more than 100 ms and restarts the window when it
        /// does.
        /// </summary>
        private bool NeedUpdate()
        {
            var time = DateTime.Now;
            if (time - _lastUpdateTime > TimeSpan.FromMilliseconds(100))
            {
                _lastUpdateTime = time;
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Swaps strokes by position: replacedStrokes[i] is replaced by withStrokes[i] at the same
        /// index, which keeps drawing order. Different counts make it do nothing, and an entry no
        /// longer in Strokes is skipped.
        /// </summary>
        private void ReplaceStrokes(StrokeCollection replacedStrokes, StrokeCollection withStrokes)
        {
            if (replacedStrokes?.Count != withStrokes?.Count)
            {
                return;
            }

            for (var i = 0; i < replacedStrokes.Count; i++)
            {
                var index = Strokes.IndexOf(replacedStrokes[i]);
                if (index >= 0 && index < Strokes.Count)
                {
                    Strokes.RemoveAt(index);
                    Strokes.Insert(index, withStrokes[i]);
                }
            }
        }

        /// <summary>
        /// 重置画布，清空笔画，清空选中的笔画
        /// </summary>
        public void Reset()
        {
            // Clearing Strokes first also removes any lasso, so RemoveLassoStroke finds none and
            // no LassoClosed is raised.
            Strokes.Clear();
            RemoveLassoStroke(false);
            if (_selectedStrokeCanvas != null)
            {
                Children.Remove(_selectedStrokeCanvas);
                _selectedStrokeCanvas = null;
            }
        }

        /// <summary>
        /// Casts the renderer to BezierDynamicRenderer, the type the constructor installs.
        /// </summary>
        public void UpdateRenderMode(InkMode mode)
        {
            ((BezierDynamicRenderer) DynamicRenderer).Mode = mode;
        }

        /// <summary>
        /// Rebuilds SelectedStroke from ids in the given order and skips ids with no matching
        /// BezierStroke; any lasso on the canvas is added last. A null list selects no strokes.
        /// </summary>
        public void UpdateSelectedStroke(List<long> strokeIds)
        {
            SelectedStroke.Clear();
            var list = Strokes.ToList();
            foreach (var id in strokeIds ?? new List<long>())
            {
                var stroke = list.Find(s => s is BezierStroke bs && bs.StrokeId == id);
                if (stroke != null)
                {
                    SelectedStroke.Add(stroke);
                }
            }
            var l = list.Find(s => s is LassoStroke);
            if (l != null)
            {
                SelectedStroke.Add(l);
            }
        }

        /// <summary>
        /// Removes the live preview element; the removal goes through UIHelper.RunInUIThread.
        /// </summary>
        private void OnRemove()
        {
            if (_preElement != null)
            {
                UIHelper.RunInUIThread(() =>
                {
                    Children.Remove(_preElement);
                });
            }
        }

        /// <summary>
        /// 用于触发拉起功能，此处的判断不放在View，是为了防止收到非Canvas的震动反馈
        /// </summary>
        private void RaiseStrokeEvent(RoutedEventArgs args)
        {
            // Only RealtimeStrokeBegin and RealtimeStrokeContinue pass through here; other events
            // are ignored.
            UIHelper.RunInUIThread(() =>
            {
                if (args.RoutedEvent != RealtimeStrokeBeginEvent && args.RoutedEvent != RealtimeStrokeContinueEvent)
                {
                    return;
                }
                // The event is raised only while the stylus or mouse is over the canvas or the
                // stylus is captured by it.
                if (IsStylusOver || IsMouseOver || IsStylusCaptured)
                {
                    RaiseEvent(args);
                    return;
                }
                // When the pointer is not yet over the canvas, a Begin event gets one more check
                // at Background priority, after pending input work; a Continue event is dropped.
                var beginEvent = args.RoutedEvent == RealtimeStrokeBeginEvent;
                if (beginEvent)
                {
                    UIHelper.BeginRunInUIThread(DispatcherPriority.Background, () =>
                    {
                        if (IsStylusOver || IsMouseOver || IsStylusCaptured)
                        {
                            RaiseEvent(args);
                        }
                    });
                }
                
            });
        }

        /// <summary>
        /// Decides between dragging and selecting from the first point of the gesture: inside the
        /// lasso bounds starts a drag, anything else clears the old selection and starts a new
        /// lasso.
        /// </summary>
        private void InitHitTester(StylusPointCollection collection)
        {
            var pt = collection.First();
            if (HitSelectedStrokeRect(pt.X, pt.Y))
            {
                _mouseDownPt.X = pt.X;
                _mouseDownPt.Y = pt.Y;
                StylusDrag = true;
                _selectedStrokeCanvas = new UpdatableUIElement();
                // The overlay draws clones sorted by StrokeId, so it keeps its own colors when
                // OnStrokeBegin later makes the drag clones transparent.
                var strokes = SelectedStroke.Clone().OrderBy(s => ((IStroke)s).StrokeId);
                _selectedStrokeCanvas.Redraw((dc) =>
                {
                    foreach (var stroke in strokes)
                    {
                        // The lasso is drawn as a dashed 2-pixel outline, the ink strokes as
                        // filled geometry in their own color.
                        if (stroke is LassoStroke)
                        {
                            var brush = new SolidColorBrush(stroke.DrawingAttributes.Color);
                            brush.Freeze();
                            var pen = new Pen(brush, 2);
                            pen.DashStyle = DashStyles.Dash;
                            pen.Freeze();
                            dc.DrawGeometry(null, pen, ((LassoStroke)stroke).StrokeGeometry);
                            continue;

                        }
                        var cBrush = new SolidColorBrush
                        {
                            Color = stroke.DrawingAttributes.Color
                        };
                        cBrush.Freeze();
                        dc.DrawGeometry(cBrush, null, ((BezierStroke) stroke).StrokeGeometry);
                    }
                });
                Children.Add(_selectedStrokeCanvas);
            }
            else
            {
                // Raises LassoClosed if a lasso existed, then empties the selection before a new
                // lasso is drawn.
                RemoveLassoStroke();
                SelectedStroke.Clear();
                if (Mode == InkMode.Select)
                {
                    // A 1×1 ellipse makes the hit tester follow the lasso line itself, so a stroke
                    // is selected as soon as the line crosses it.
                    var stylusShape = new EllipseStylusShape(1, 1);
                    _strokeIntersectTester = Strokes.GetIncrementalStrokeHitTester(stylusShape);
                    _strokeIntersectTester.StrokeHit += StrokeIntersectTesterStrokeHit;
                    AddPointsToStrokeIntersectHitTester(collection);
                }
            }
        }

        /// <summary>
        /// Transparent copies of the selected strokes that stand in for them in Strokes during a
        /// drag; set at drag start and not cleared afterwards.
        /// </summary>
        private StrokeCollection _cloneStroke;

        
        public bool HitSelectedStrokeRect(double x, double y)
        {
            // If the bounds are not cached, they are taken from any LassoStroke already on the
            // canvas.
            if (_lassoSelectedRect.IsEmpty)
            {
                var lassoStroke = Strokes.ToList().Find(s => s is LassoStroke);
                if (lassoStroke != null) _lassoSelectedRect = lassoStroke.GetBounds();
            }

            // Uses the bounding box. With a lasso spanning (10,10) to (110,60), a press at (12,58)
            // starts a drag even if that corner lies outside the lasso shape.
            if (_lassoSelectedRect.Contains(new Point(x,y)))
            {
                return true;
            }

            return false;
        }

        private void StrokeIntersectTesterStrokeHit(object sender, StrokeHitEventArgs e)
        {
            var eraserGeometry = e.GetPointEraseResults();
            var sc = new StrokeCollection();
            sc.Add(e.HitStroke);
             // Adds each crossed stroke once, however often the path hits it.
             if (!SelectedStroke.Contains(e.HitStroke))
             {
                 SelectedStroke.Add(e.HitStroke);
             }
        }

        /// <summary>
        /// Feeds points only in Select mode and only while the hit tester is still valid.
        /// </summary>
        private void AddPointsToStrokeIntersectHitTester(StylusPointCollection stylusPoints)
        {
            if (Mode == InkMode.Select)
            {
                if (_strokeIntersectTester?.IsValid ?? false)
                {
                    _strokeIntersectTester.AddPoints(stylusPoints);
                }
            }
        }

        private void StopStrokeIntersectTester(StylusPointCollection points)
        {
            if (_strokeIntersectTester == null) return;
            // Adds the lasso's first point after the last batch so the closing segment back to the
            // start is hit-tested too; the tester is then unsubscribed and ended.
            _strokeIntersectTester.AddPoints(points);
            var lastPoint = _stylusPoints.First();
            _strokeIntersectTester.AddPoint(new Point(lastPoint.X, lastPoint.Y));
            _strokeIntersectTester.StrokeHit -= StrokeIntersectTesterStrokeHit;
            _strokeIntersectTester.EndHitTesting();
            _strokeIntersectTester = null;
        }

        /// <summary>
        /// 移除画布上的框选框
        /// </summary>
        public void RemoveLassoStroke(bool sendCloseLasso = true)
        {
            // Children.Clear removes the preview and the drag overlay together.
            Children.Clear();
            // If a drag is still in progress, this puts the selected originals back in place of
            // their transparent clones; after a finished drag the clones are gone from Strokes and
            // nothing is swapped.
            ReplaceStrokes(_cloneStroke, SelectedStroke);
            _lassoSelectedRect = Rect.Empty;
            SelectedStroke.Clear();
            SelectedStrokeIds?.Clear();
            StylusDrag = false;
            // Only the first LassoStroke found is removed, and LassoClosed is raised only when one
            // was removed and sendCloseLasso is true.
            LassoStroke lasso  = null;
            foreach (var stroke in Strokes)
            {
                if (stroke is LassoStroke)
                {
                    lasso = (LassoStroke) stroke;
                    break;
                }
            }

            if (lasso != null)
            {
                Strokes.Remove(lasso);
                if (sendCloseLasso)
                {
                    RaiseEvent(new RoutedEventArgs
                    {
                        RoutedEvent = LassoClosedEvent
                    });
                }
            }
        }

        private void OnStrokeBegin(RawStylusInput input)
        {
            try
            {
                UIHelper.RunInUIThread(() =>
                {
                    if (Mode == InkMode.Select)
                    {
                        _stylusPoints = new StylusPointCollection();
                        // Reformat converts the input to this collection's own point description
                        // so later batches can be appended.
                        _stylusPoints.Add(input.GetStylusPoints().Reformat(_stylusPoints.Description)); 
                        InitHitTester(input.GetStylusPoints());
                        // At drag start the selected strokes are swapped in Strokes for
                        // transparent clones. They vanish from view but keep their slots, while
                        // the overlay shows them moving. Drags return here and raise no realtime
                        // events.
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
                    // Ink strokes and lasso strokes both start a fresh point cache and raise
                    // RealtimeStrokeBegin.
                    ResetRealtimePointsCache();
                    RaiseStrokeEvent(new RoutedEventArgs
                    {
                        RoutedEvent = RealtimeStrokeBeginEvent
                    });
                });
            }
            catch (InvalidCastException exception)
            {
                CommonLogger.Info(exception);
            }
        }
        
        
        
        private void OnStrokeMove(List<WidthPoint> widthPoints, System.Windows.Media.Geometry g, RawStylusInput input)
        {
            UIHelper.RunInUIThread(() =>
            {
                var points = input.GetStylusPoints().Select(CanvasDrawingUtils.GetWidthPointFromStylus).ToList();
                if (StylusDrag)
                {
                    if (_selectedStrokeCanvas != null)
                    {
                        // During a drag the overlay is offset by the newest point minus the start
                        // point. For example, a start at (100,50) and a current point of (160,40)
                        // give a translation of (60,-10).
                        var p = new Point(points.Last().X,points.Last().Y);
                        if (!(_selectedStrokeCanvas.RenderTransform is TranslateTransform renderTransform))
                        {
                            renderTransform = new TranslateTransform();
                            _selectedStrokeCanvas.RenderTransform = renderTransform;
                        }
                        renderTransform.X = p.X - _mouseDownPt.X;
                        renderTransform.Y = p.Y - _mouseDownPt.Y;
                    }
                    return;
                }

                var inSelectMode = Mode == InkMode.Select;
                if (inSelectMode)
                {
                    // In Select mode points go to the lasso path and the hit tester; the preview
                    // drawn below stays empty.
                    _stylusPoints.Add(input.GetStylusPoints().Reformat(_stylusPoints.Description));
                    AddPointsToStrokeIntersectHitTester(input.GetStylusPoints());
                }

                var el = new UpdatableUIElement();
                el.Redraw((dc) =>
                {
                    // In Ink mode the renderer's geometry is filled and outlined 1 pixel thick in
                    // the renderer's color. Each call replaces the previous preview element.
                    if (!inSelectMode && g != null)
                    {
                        var brush = new SolidColorBrush(DynamicRenderer.DrawingAttributes.Color);
                        brush.Freeze();
                        var pen = new Pen(brush, 1);
                        pen.Freeze();
                        dc.DrawGeometry(brush, pen, g);
                    }
                });
                if (_preElement != null)
                {
                    Children.Remove(_preElement);
                }
                _preElement = el;
                Children.Add(el);
                _realtimePoints.AddRange(points);
                // Points are always collected, but a Continue event is raised at most about every
                // 100 ms, carrying only points not yet sent.
                if (NeedUpdate())
                {
                    var lastestPoints = LatestPoints();
                    if (lastestPoints.Length > 0)
                    {
                        RaiseStrokeEvent(new RealtimeStrokeNewPointsEventArgs
                        {
                            RoutedEvent = RealtimeStrokeContinueEvent,
                            LatestPoints = lastestPoints
                        });
                    }
                }
            });
        }

        private void OnStrokeEnd(List<WidthPoint> points, RawStylusInput input)
        {
            UIHelper.RunInUIThread(() =>
            {
                if (StylusDrag)
                {
                    if (_selectedStrokeCanvas != null)
                    {
                        var last = input.GetStylusPoints().Last();
                        // The final offset is normalized by the canvas size. For a move of
                        // (60,-10) on a 600×400 canvas, Direction is (0.1,-0.025).
                        _moveDirection = new Vector(last.X - _mouseDownPt.X, last.Y - _mouseDownPt.Y);
                        // The untouched selection is cloned and moved, then those moved copies
                        // replace the transparent clones, so the strokes end up at their new place
                        // in their old slots.
                        var strokeCollection = SelectedStroke.Clone();
                        TranslateStrokes(strokeCollection, _moveDirection.X, _moveDirection.Y);
                        ReplaceStrokes(_cloneStroke,strokeCollection);
                        var e = new LassoStrokeCollectedEventArgs()
                        {
                            RoutedEvent = LassoStrokeCollectedEvent,
                            SelectedStrokeIds = GetSelectedStrokeIds(),
                            Direction =new Vector(_moveDirection.X / ActualWidth, _moveDirection.Y / ActualHeight)
                        };
                        // Set before the event is raised so the stroke InkCanvas collects for this
                        // gesture is ignored in OnStrokeCollected.
                        _afterDrag = true;
                        RaiseEvent(e);
                        // Passing false closes the lasso after the drag without raising
                        // LassoClosed.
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
                    // The lasso's first point is appended to the reported points so receivers get
                    // a closed path.
                    var lastPoint = _stylusPoints.First();
                    points.Add(CanvasDrawingUtils.GetWidthPointFromStylus(lastPoint));
                }
                if (_preElement != null)
                {
                    Children.Remove(_preElement);
                }
                // The final Continue event flushes every point the throttle held back; no separate
                // end event is raised here.
                _realtimePoints.AddRange(points);
                var lastestPoints = LatestPoints();
                if (lastestPoints.Length > 0)
                {
                    RaiseStrokeEvent(new RealtimeStrokeNewPointsEventArgs()
                    {
                        RoutedEvent = RealtimeStrokeContinueEvent,
                        LatestPoints = lastestPoints
                    });
                }
            });
        }

        /// <summary>
        /// 笔画绘制完成时调用
        /// </summary>
        /// <param name="e"></param>
        protected override void OnStrokeCollected(InkCanvasStrokeCollectedEventArgs e)
        {
            if (BackDoorConfig.ServerType == ServerTypeEnum.Test)
            {
                CommonLogger.Info($"OnStrokeCollected: Mode: {Mode}, AfterDrag: {_afterDrag}");
            }
            // InkCanvas has already added its own stroke; it is removed so only the custom stroke
            // built below stays.
            Strokes.Remove(e.Stroke);
            // While any lasso exists, a collected stroke is discarded without an event.
            if (SelectedStroke.ToList().Exists(s => s is LassoStroke) ||
                Strokes.ToList().Exists(s => s is LassoStroke))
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
                var lasso = new LassoStroke(_stylusPoints.Clone(),new DrawingAttributes
                {
                    Color= CanvasDrawingUtils.LassoColor,
                    Height = 2,
                    Width = 2
                });
                Lasso = lasso;
                var seletectedStrokes = SelectedStroke.Select(s => s as BezierStroke).ToList();
                var point = Lasso.StylusPoints.Select(p => new Point(p.X, p.Y)).ToList();
                // Each stroke not yet selected, compared by StrokeId, is selected only if every
                // one of its Bezier points lies inside the lasso; a single point outside leaves it
                // out.
                foreach (var stroke in Strokes.ToList().FindAll(s => 
                    !seletectedStrokes.Exists(ss => ss.StrokeId == ((BezierStroke) s).StrokeId)))
                {
                    var result = true;
                    foreach (var t in stroke.GetBezierStylusPoints())
                    {
                        if (!PointInPolygon(t.X, t.Y, point))
                        {
                            result = false;
                            break;
                        }
                    }

                    if (result && !SelectedStroke.Contains(stroke))
                    {
                        SelectedStroke.Add(stroke);
                    }
                }
                // The lasso is added after the loop so it is never tested against itself;
                // base.OnStrokeCollected then raises StrokeCollected for it.
                Strokes.Add(lasso);
                SelectedStroke.Add(lasso);
                var args = new InkCanvasStrokeCollectedEventArgs(lasso);
                base.OnStrokeCollected(args);
                return;
            }

            // The ink stroke's points go out in a bubbling RealtimeStrokeEnd event before the
            // stored stroke is built.
            var eventArgs = new RealtimeStrokeFinishedEventArgs
            {
                RoutedEvent = RealtimeStrokeEndEvent,
                RealtimePoints = e.Stroke.StylusPoints.Select(CanvasDrawingUtils.GetWidthPointFromStylus).ToArray()
            };
            RaiseEvent(eventArgs);
            // The stored stroke is built from eventArgs.RealtimePoints after the event is raised,
            // so it uses whatever array the args hold then; Ticks give ids that grow with creation
            // time.
            var stroke1 = new BezierStroke(
                new StylusPointCollection(eventArgs.RealtimePoints.Select(CanvasDrawingUtils.GetStylusPointFromWidthPoint)),
                e.Stroke.DrawingAttributes
                ){StrokeId = DateTime.Now.Ticks};
            Strokes.Add(stroke1);
            var args1 = new InkCanvasStrokeCollectedEventArgs(stroke1);
            base.OnStrokeCollected(args1);
        }

        private void OnStrokeErasing(object sender, InkCanvasStrokeErasingEventArgs e)
        {
            // Only caches the stroke; the StrokesErased event waits for the next stylus or mouse
            // up.
            _erasedStrokeCache.Add(e.Stroke);
        }

        /// <summary>
        /// Returns the points added since the last call and marks them as sent. With 30 points and
        /// 12 already sent, it returns the last 18 and sets the count to 30; with nothing new it
        /// returns an empty array.
        /// </summary>
        private WidthPoint[] LatestPoints()
        {
            WidthPoint[] lastestPoints = null;
            if (_realtimePoints.Count > _lastHandledCount)
            {
                lastestPoints = _realtimePoints.Skip(_lastHandledCount).Take(_realtimePoints.Count - _lastHandledCount).ToArray();
                _lastHandledCount = _realtimePoints.Count;
            }
            return lastestPoints ?? new WidthPoint[0];
        }
    }
}
