/*
 * Draws live ink while a stylus moves, either as a smoothed outline whose width varies per point
 * or, in select mode, as a dashed lasso trail. Stylus down locks input to one device and records
 * the current thread, clears the segment cache and raises the begin callback. Move and up events
 * from any other device or thread are dropped. Each drawn point passes through
 * CalculateIncrementalGeometry, which keeps the previous points, side points and segment start
 * between calls. After each batch, an extrapolated point yields a look-ahead geometry that move
 * passes on to StrokeMoveHandler, and stylus up raises the end callback and releases the device
 * lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Input.StylusPlugIns;
using System.Windows.Media;
using Tutor.Foundation.Stroke;

namespace Tutor.UI.Canvas
{
    public class BezierDynamicRenderer : DynamicRenderer
    {
        /// <summary>
        /// Managed thread id seen at stylus down; move and up events arriving on a different thread
        /// are ignored.
        /// </summary>
        private volatile int _currentThreadId = 0;
        private DrawingAttributes _selectDA = new DrawingAttributes();
        /// <summary>
        /// Device that owns the current stroke, or -1 when none is active; while it is set, a down
        /// from another device is rejected.
        /// </summary>
        private volatile int _currentStylusId = -1;
        /// <summary>
        /// Look-ahead outline built at the end of each non-select OnDraw from an extrapolated point
        /// and handed to StrokeMoveHandler; set to null in select mode.
        /// </summary>
        private Geometry _preGeometry = null;
        /// <summary>
        /// Last point a lasso dash ended at in select mode, seeded from the first point at stylus
        /// down.
        /// </summary>
        private Point _prePoint;

        #region Incremental绘制缓存

        /// <summary>
        /// Cache states: before the first point both begin and draw are null, after one point both
        /// hold it, and after two the tuples are set too, so segments can be built.
        /// </summary>
        private WidthPoint? _prevBeginPoint = null;
        private WidthPoint? _prevDrawPoint = null;
        /// <summary>
        /// Start pair (one point per side) of the next segment: midpoints shared with the end of
        /// the previous segment, so consecutive pieces meet.
        /// </summary>
        private Tuple<Point, Point> _prevDrawPointTuple = null;
        /// <summary>
        /// Side points at _prevDrawPoint, used as quadratic control points for the next segment.
        /// </summary>
        private Tuple<Point, Point> _currentControlPointTuple = null;

        #endregion

        /// <summary>
        /// Move and end callbacks receive the batch converted to width points.
        /// </summary>
        public Action<RawStylusInput> StrokeBeginHandler { get; set; }
        public Action<List<WidthPoint>, Geometry, RawStylusInput> StrokeMoveHandler { get; set; }
        public Action<List<WidthPoint>, RawStylusInput> StrokeEndHandler { get; set; }
        public Action RemoveSymmetryStrokeHandler { get; set; }

        public InkMode Mode { get; set; }

        public bool StylusDraging { get; set; }

        protected override void OnStylusDown(RawStylusInput rawStylusInput)
        {
            // Another device already owns a stroke, so this down is ignored and its points never
            // reach the cache.
            if (rawStylusInput.StylusDeviceId != _currentStylusId && _currentStylusId != -1)
            {
                return;
            }
            var p = rawStylusInput.GetStylusPoints().First();
            _prePoint = new Point(p.X, p.Y);
            // 记录当前设备id
            var firstPoint = rawStylusInput.GetStylusPoints().First();
            _currentStylusId = rawStylusInput.StylusDeviceId;
            // Resets the segment cache so the new stroke starts from the empty state.
            ClearCache();

            _currentThreadId = Thread.CurrentThread.ManagedThreadId;
            base.OnStylusDown(rawStylusInput);
            StrokeBeginHandler?.Invoke(rawStylusInput);
        }

        protected override void OnStylusMove(RawStylusInput rawStylusInput)
        {
            // Input from a device that does not own the stroke: base is not called, so nothing is
            // drawn for it, and RemoveSymmetryStrokeHandler is raised instead.
            if (rawStylusInput.StylusDeviceId != _currentStylusId)
            {
                RemoveSymmetryStrokeHandler?.Invoke();
                return;
            }
            if (Thread.CurrentThread.ManagedThreadId != _currentThreadId)
            {
                RemoveSymmetryStrokeHandler?.Invoke();
                return;
            }

            base.OnStylusMove(rawStylusInput);
            // _preGeometry is whatever the last OnDraw stored and may be null.
            StrokeMoveHandler?.Invoke(rawStylusInput.GetStylusPoints().Select(p => p.GetWidthPointFromStylus()).ToList(), _preGeometry, rawStylusInput);
        }

        protected override void OnStylusUp(RawStylusInput rawStylusInput)
        {
            // Base runs even for an ignored device, before the filter below.
            base.OnStylusUp(rawStylusInput);
            if (rawStylusInput.StylusDeviceId != _currentStylusId || Thread.CurrentThread.ManagedThreadId != _currentThreadId)
            {
                return;
            }
            StrokeEndHandler?.Invoke(rawStylusInput.GetStylusPoints().Select(p => p.GetWidthPointFromStylus()).ToList(), rawStylusInput);
            // Releases the device lock so the next down from any stylus starts a stroke.
            _currentStylusId = -1;
        }

        protected override void OnDraw(DrawingContext drawingContext, StylusPointCollection stylusPoints, Geometry geometry, Brush fillBrush)
        {
            // While dragging nothing is drawn and _preGeometry keeps its old value.
            if (StylusDraging)
            {
                return;
            }
            if (this.Mode == InkMode.Select)
            {
                // A dash is drawn only once a point is more than 8 units from the last anchor; for
                // example, with the anchor at (0,0), (5,5) at 7.07 is skipped, while (6,6) at 8.49
                // draws a dash and becomes the new anchor.
                foreach (StylusPoint sp in stylusPoints)
                {
                    double length = Math.Sqrt(Math.Pow(sp.X - _prePoint.X, 2) + Math.Pow(sp.Y - _prePoint.Y, 2));
                    if (length > 8)
                    {
                        Point currentPoint = new Point(sp.X, sp.Y);
                        var mySolidBrush = new SolidColorBrush(Color.FromRgb(0, 155, 253));
                        var tt = new Pen()
                        {
                            Brush = mySolidBrush,
                            DashStyle = DashStyles.Dash,
                            Thickness = 2.0
                        };
                        drawingContext.DrawLine(tt, _prePoint, currentPoint);
                        _prePoint = currentPoint;
                    }
                }
                _preGeometry = null;
                return;
            }
            var color = base.DrawingAttributes.Color;

            var brush = new SolidColorBrush(color);
            // A frozen brush is read-only and can be shared across threads.
            brush.Freeze();

            // A batch with more than one point drops its first point; a single-point batch is used
            // as is.
            var stylusPointsList = stylusPoints.Count > 1 ?
                stylusPoints.Skip(1).ToList() :
                stylusPoints.ToList();

            // An empty batch draws nothing and leaves _preGeometry unchanged.
            if (!stylusPointsList.Any())
                return;
            foreach (var p in stylusPointsList.Select(p => p.GetWidthPointFromStylus()).ToList())
            {
                // Returns null for the first two points of a stroke, which only fill the cache.
                var tmpGeometry = CalculateIncrementalGeometry(p);
                if (tmpGeometry != null)
                {
                    drawingContext.DrawGeometry(brush, null, tmpGeometry);
                }
            }

            // The look-ahead needs a complete cache, so the supplemental call below always reaches
            // the segment-building part of CalculateIncrementalGeometry.
            if (_prevDrawPoint == null || _prevBeginPoint == null || _currentControlPointTuple == null || _prevDrawPointTuple == null) return;
            var symmetryPoint = SymmetryPoint(_prevBeginPoint.Value, _prevDrawPoint.Value);
            _preGeometry = CalculateIncrementalGeometry(symmetryPoint, true);
        }

        /// <summary>
        /// Projects endPoint forward by twice the start-to-end step, e.g. start (0,0) and end (1,2)
        /// give (3,6); the width comes from startPoint.
        /// </summary>
        private WidthPoint SymmetryPoint(WidthPoint startPoint, WidthPoint endPoint)
        {
            double x, y;
            x = endPoint.Point.X - startPoint.Point.X;
            y = endPoint.Point.Y - startPoint.Point.Y;
            var symmPoint = new WidthPoint();
            symmPoint.X = endPoint.Point.X + 2 * x;
            symmPoint.Y = endPoint.Point.Y + 2 * y;
            symmPoint.Width = startPoint.Width;
            return symmPoint;
        }

        /// <summary>
        /// incremental method
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        private Geometry CalculateIncrementalGeometry(WidthPoint point, bool isSupplemental = false)
        {
            // First point of a stroke: both begin and draw hold it and nothing is drawn.
            if (_prevBeginPoint == null || _prevDrawPoint == null)
            {
                _prevBeginPoint = _prevDrawPoint = point;
                return null;
            }
            // Side point pair built from begin, draw and the new point, using the draw point's
            // width.
            var currentSidePoint = _prevBeginPoint.Value.Point.GetSidePoint(_prevDrawPoint.Value.Point, point.Point, _prevDrawPoint.Value.Width);
            var currentPointWidth = _prevDrawPoint.Value.Width;
            // Second point: its side points become both the control pair and the start pair, while
            // _prevBeginPoint stays on the first point.
            if (_currentControlPointTuple == null || _prevDrawPointTuple == null)
            {
                _prevDrawPoint = point;
                _currentControlPointTuple = currentSidePoint;
                _prevDrawPointTuple = currentSidePoint;
                return null;
            }
            // Each side runs from the start pair as a quadratic curve through the control side
            // point to the midpoint between it and the new side point, so the next segment starts
            // where this one ends.
            var lastBackControlPoint = _prevDrawPointTuple.Item1;
            var lastFrontControlPoint = _currentControlPointTuple.Item1;
            var lastFontMidPoint = CalculateMidPoint(_currentControlPointTuple.Item1, currentSidePoint.Item1);
            var lastBackMidPoint = _prevDrawPointTuple.Item2;
            var lastFrontBackPoint = _currentControlPointTuple.Item2;
            var lastBackFrontPoint = CalculateMidPoint(_currentControlPointTuple.Item2, currentSidePoint.Item2);

            // A regular segment advances the cache by one point: the new midpoints become the
            // start pair and the new side points become the control pair.
            if (isSupplemental == false)
            {
                _prevBeginPoint = _prevDrawPoint;
                _prevDrawPoint = point;
                _prevDrawPointTuple = new Tuple<Point, Point>(lastFontMidPoint, lastBackFrontPoint);
                _currentControlPointTuple = currentSidePoint;
                var data = new StringBuilder();
                // F1 selects the nonzero fill rule. The path runs along one side, crosses with an
                // arc of the draw point's width (no rotation, small arc, counterclockwise sweep),
                // returns along the other side and closes to the start. Invariant formatting keeps
                // decimal dots for Geometry.Parse.
                data.Append(FormattableString.Invariant($"F1 M {lastBackControlPoint} "))
                .Append(FormattableString.Invariant($"Q {lastFrontControlPoint} {lastFontMidPoint} "))
                .Append(FormattableString.Invariant($"A {new Size(currentPointWidth, currentPointWidth)} {0} {0} {0} {lastBackFrontPoint}"))
                .Append(FormattableString.Invariant($"Q {lastFrontBackPoint} {lastBackMidPoint} "))
                .Append(FormattableString.Invariant($"L {lastBackControlPoint}"));

                return Geometry.Parse(data.ToString());
            }
            else
            {
                // The supplemental branch reads the cache but never writes it, so the look-ahead
                // cannot disturb the next real segment.
                var tmpPrevDrawPoint = _prevDrawPoint;
                var tmpPoint = point;
                var tmpCurrentSidePoint = currentSidePoint;
                // A second extrapolated point beyond the supplied one gives side points at that
                // point, so the outline can reach one piece further.
                var symmPnt = SymmetryPoint(_prevDrawPoint.Value, point);
                var aa = tmpPrevDrawPoint.Value.Point.GetSidePoint(tmpPoint.Point, symmPnt.Point, _prevDrawPoint.Value.Width);

                var tmpLastBackFrontPoint = CalculateMidPoint(tmpCurrentSidePoint.Item2, aa.Item2);

                var tmpLastFontMidPoint = CalculateMidPoint(tmpCurrentSidePoint.Item1, aa.Item1);
                var tmpLastBackMidPoint = CalculateMidPoint(tmpCurrentSidePoint.Item2, aa.Item2);

                // Same outline as a regular segment, with one extra quadratic piece on each side
                // before and after the arc.
                var data = new StringBuilder();
                data.Append(FormattableString.Invariant($"F1 M {lastBackControlPoint} "))
                    .Append(FormattableString.Invariant($"Q {lastFrontControlPoint} {lastFontMidPoint} "))
                    .Append(FormattableString.Invariant($"Q {tmpCurrentSidePoint.Item1} {tmpLastFontMidPoint} "))
                .Append(FormattableString.Invariant($"A {new Size(currentPointWidth, currentPointWidth)} {0} {0} {0} {tmpLastBackFrontPoint}"))
                .Append(FormattableString.Invariant($"Q {tmpCurrentSidePoint.Item2} {tmpLastBackMidPoint} "))
                .Append(FormattableString.Invariant($"Q {lastFrontBackPoint} {lastBackMidPoint} "))
                .Append(FormattableString.Invariant($"L {lastBackControlPoint}"));
                return Geometry.Parse(data.ToString());
            }
        }

        private void ClearCache()
        {
            _prevBeginPoint = _prevDrawPoint = null;
            _prevDrawPointTuple = null;
            _currentControlPointTuple = null;
        }

        private static Point CalculateMidPoint(Point p1, Point p2)
        {
            return new Point((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2);
        }
    }
}
