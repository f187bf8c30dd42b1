/*
 * Converts stroke points between the normalized coordinates of protocol messages and canvas
 * pixels, and builds the WPF shapes that draw them. Every conversion reads the static CanvasWidth,
 * CanvasHeight and StrokeTransform, so these must be set for the current canvas before any point
 * is converted. A StylusPoint stores pen width as a pressure factor and a WidthPoint stores it as
 * a pixel width; the two are linked by width = 2.5 × pressure + 0.75. GetSidePoints offsets each
 * point by half its width to both sides, and GetGeometryForSidePoints joins those offsets into a
 * filled outline, either in one pass or batch by batch using caller-held ref state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Proto.Engine;
using Tutor.Foundation.Proto.Interface;
using Tutor.Foundation.Util;
using Point = System.Windows.Point;

namespace Tutor.Foundation.Stroke
{
    public static class CanvasDrawingUtils
    {
        /// <summary>
        /// Compared with != to detect a direction vector of zero length, for example when two
        /// neighbouring stroke points coincide.
        /// </summary>
        public static readonly Vector ZeroVector = new Vector(0, 0);
        public static readonly Color LassoColor= Color.FromRgb(0, 155, 253);
        public static readonly SolidColorBrush LassoBrush = new SolidColorBrush(LassoColor).TryFreeze();
        
        /// <summary>
        /// Zero means "no explicit colour", so the pen type picks the colour instead; a colour
        /// whose encoded value is 0 therefore can't be requested through that overload.
        /// </summary>
        private const int DefaultColorValue = 0;
        //标准的笔迹粗细为 1.75
        public const double NormalizedStrokeWidth = 1.75d;
        //运营监控服务绘制的屏幕分辨率为 1053 x 593
        //计算时需要将输入的线条粗细转为用于运营监控的粗细
        public const double InputScreenWidth = 1053.0;

        /// <summary>
        /// Canvas size in pixels, shared by every caller. Proto coordinates are multiplied by these
        /// values and pixel values are divided by them, so both must be nonzero before the reverse
        /// conversions run.
        /// </summary>
        public static double CanvasWidth;
        public static double CanvasHeight;
        /// <summary>
        /// When set, only GetStylusPointFromProto applies it, scaling and shifting points into a
        /// sub-region of the canvas; null means no transform.
        /// </summary>
        public static StrokeTransform StrokeTransform;

        /// <summary>
        /// An explicit colorValue wins; otherwise the pen type selects red, lime or, for any other
        /// pen, blue.
        /// </summary>
        public static DrawingAttributes GetDrawingAttributes(PenType pen, int colorValue = DefaultColorValue,
            bool ignorePressure = false)
        {
            Color color;
            if (colorValue == DefaultColorValue)
            {
                switch (pen)
                {
                    case PenType.Red:
                        color = Colors.Red;
                        break;
                    case PenType.Green:
                        color = Colors.Lime;
                        break;
                    default:
                        color = Colors.Blue; //默认为蓝笔
                        break;
                }
            }
            else
            {
                color = colorValue.ToColor();
            }
            return GetDrawingAttributes(color, ignorePressure);
        }

        /// <summary>
        /// Width and height are fixed at 1.5; GetPathForGeometry reads only the colour from these
        /// attributes, because the outline's thickness comes from each point.
        /// </summary>
        public static DrawingAttributes GetDrawingAttributes(Color color, bool ignorePressure = false)
        {
            return new DrawingAttributes { Width = 1.5, Height = 1.5, Color = color, IgnorePressure = ignorePressure };
        }

        /// <summary>
        /// Shifts the proto point by the optional offset, scales it to pixels and folds its width
        /// into a pressure factor. With CanvasWidth 1053 and Width 1: width = 1 × 1.75 × 1053 /
        /// 1053 = 1.75, and pressure = (1.75 − 0.75) / 2.5 = 0.4. A Width of 0 or less falls back
        /// to 1.75. With a StrokeTransform, x = ((x + dx) × Scale + Left) × CanvasWidth, and the
        /// pressure factor is multiplied by Scale as well, capped at 1.
        /// </summary>
        public static StylusPoint GetStylusPointFromProto(IPointProto penPoint, VectorProto proto)
        {
            double x, y;
            float pressureFactor = CalculatePressureFactor(
                penPoint.Width > 0f
                    ? penPoint.Width * NormalizedStrokeWidth * CanvasWidth / InputScreenWidth
                    : NormalizedStrokeWidth);
            if (StrokeTransform != null)
            {
                x = ((penPoint.X + (proto?.X ?? 0f)) * StrokeTransform.Scale + StrokeTransform.Left) * CanvasWidth;
                y = ((penPoint.Y + (proto?.Y ?? 0f)) * StrokeTransform.Scale + StrokeTransform.Top) * CanvasHeight;
                pressureFactor = Math.Min(pressureFactor * (float)StrokeTransform.Scale, 1f);
            }
            else
            {
                x = (penPoint.X + (proto?.X ?? 0f)) * CanvasWidth;
                y = (penPoint.Y + (proto?.Y ?? 0f)) * CanvasHeight;
            }
            return new StylusPoint()
            {
                X = x,
                Y = y,
                PressureFactor = pressureFactor
            };
        }

        /// <summary>
        /// The pressure factor is clamped to 0.2–1, so pixel widths below 1.25 or above 3.25 come
        /// back changed after a round trip through GetWidthPointFromStylus.
        /// </summary>
        public static StylusPoint GetStylusPointFromWidthPoint(WidthPoint widthPoint)
        {
            return new StylusPoint() { X = widthPoint.X, Y = widthPoint.Y, PressureFactor = CalculatePressureFactor(widthPoint.Width) };
        }

        public static WidthPoint GetWidthPointFromStylus(this StylusPoint stylusPoint)
        {
            return new WidthPoint() { X = stylusPoint.X, Y = stylusPoint.Y, Width = CalculateWidth(stylusPoint.PressureFactor)};
        }

        /// <summary>
        /// Inverse of CalculatePressureFactor: 0.4 gives 2.5 × 0.4 + 0.75 = 1.75. Pressures under
        /// 0.2 are raised to 0.2, so the smallest width is 1.25; there is no upper clamp here.
        /// </summary>
        private static double CalculateWidth(float pressureFactor = 0.5f)
        {
            return 2.5 * Math.Max(pressureFactor, 0.2) + 0.75;
        }

        /// <summary>
        /// Computes (width − 0.75) / 2.5 and clamps it to [0.2, 1]; for example, width 4 gives 1.3,
        /// which is clamped to 1.
        /// </summary>
        private static float CalculatePressureFactor(double width)
        {
            float pressureFactor = (float)((width - .75) / 2.5);
            return Math.Min(Math.Max(0.2f, pressureFactor), 1f);
        }

        /// <summary>
        /// Uses the same scaling as GetStylusPointFromProto but keeps the pixel width instead of a
        /// pressure factor, and never applies StrokeTransform.
        /// </summary>
        public static WidthPoint GetWidthPointFromProto(IPointProto penPoint, VectorProto vector = null)
        {
            return new WidthPoint()
            {
                X = (penPoint.X + (vector?.X ?? 0f)) * CanvasWidth,
                Y = (penPoint.Y + (vector?.Y ?? 0f)) * CanvasHeight,
                Width = penPoint.Width > 0f
                    ? penPoint.Width * NormalizedStrokeWidth * CanvasWidth / InputScreenWidth
                    : NormalizedStrokeWidth
            };
        }

        /// <summary>
        /// Reverse of GetWidthPointFromProto: turns pixels back into canvas fractions and the pixel
        /// width back into input-screen units. With CanvasWidth 1053, width 1.75 becomes 1.75 ×
        /// 1053 / 1.75 / 1053 = 1.
        /// </summary>
        public static T GetProtoFromWidthPoint<T>(WidthPoint point) where T : IPointProto, new()
        {
            var proto = new T();
            proto.X = (float)(point.X / CanvasWidth);
            proto.Y = (float)(point.Y / CanvasHeight);
            proto.Width = (float)(point.Width * InputScreenWidth / NormalizedStrokeWidth / CanvasWidth);
            return proto;
        }

        /// <summary>
        /// Works like GetProtoFromWidthPoint, but first rebuilds the width from the pressure factor
        /// through CalculateWidth.
        /// </summary>
        public static T GetProtoFromStylusPoint<T>(StylusPoint point) where T : IPointProto, new()
        {
            var proto = new T();
            proto.X = (float)(point.X / CanvasWidth);
            proto.Y = (float)(point.Y / CanvasHeight);
            proto.Width = (float)(CalculateWidth(point.PressureFactor) * InputScreenWidth / NormalizedStrokeWidth / CanvasWidth);
            return proto;
        }

        /// <summary>
        /// Builds the outline for a complete stroke in one pass. No points gives null, a single
        /// point gives a dot whose diameter equals its width, and two or more points give an
        /// outline capped at the far end.
        /// </summary>
        public static Geometry GetGeometryForWidthPoints(List<WidthPoint> points)
        {
            if (BackDoorConfig.LogExtraInfo)
            {
                Logger.CommonLogger.Info($"extralog: {nameof(GetGeometryForWidthPoints)}");
            }
            var count = points.Count;
            if (count == 0)
            {
                return null;
            }
            if (count == 1)
            {
                WidthPoint point = points[0];
                return new EllipseGeometry
                {
                    RadiusX = point.Width / 2,
                    RadiusY = point.Width / 2,
                    Center = point.Point
                }.TryFreeze();
            }
            
            // ToList works on a copy, so the caller's list is not changed, unlike in the
            // incremental overload.
            var sidePoints = GetSidePoints(points.ToList());
            
            var leftSidePoints = sidePoints.Item1;
            var rightSidePoints = sidePoints.Item2;

            // in this method don't use 'endPoint' parameter, so we pass previous 'startPoint' to 'endPoint' to avoid error.
            Point endLeftPoint = new Point ();
            Point endRightPoint = new Point ();

            // needLastPath true draws the end cap through the last side points; the end refs are
            // written but then discarded.
            return GetGeometryForSidePoints (leftSidePoints, rightSidePoints, leftSidePoints [0], rightSidePoints [0], ref endLeftPoint, ref endRightPoint, true);
        }

        /// <summary>
        /// Incremental version for a stroke that arrives in batches. The four ref values carry
        /// state between calls and must be null at the start of a new stroke, and points is changed
        /// in place. For batches [a], [b], [c]: [a] stores a and returns null; [b] becomes [a, b],
        /// stores both points plus the side points at a, and returns null; [c] becomes [a, b, c]
        /// and returns the outline from a up to the midpoint before c, leaving b and c as the new
        /// state.
        /// </summary>
        public static Geometry GetGeometryForWidthPoints(List<WidthPoint> points, ref WidthPoint? prevBeginPoint,
            ref WidthPoint? prevDrawPoint, ref Tuple<Point, Point> prevDrawPointTuple, ref Tuple<Point, Point> currentControlPointTuple)
        {
            // "dirty" tells us, is prevEndPoint and prevControlPoints correct?
            bool dirty = prevBeginPoint != null && prevDrawPoint != null && prevDrawPointTuple != null &&
                         currentControlPointTuple != null;
            // With full state, the previous batch's last two points are put back in front, so the
            // direction at the join uses the real neighbours; with only prevDrawPoint, that single
            // point is prepended.
            if (dirty)
            {
                points.Insert(0, prevBeginPoint.Value);
                points.Insert(1, prevDrawPoint.Value);
            }
            else if (prevDrawPoint != null)
            {
                points.Insert(0, prevDrawPoint.Value);
            }

            var count = points.Count;
            if (count == 0)
            {
                return null;
            }
            if (count == 1)
            {
                prevDrawPoint = points[0];
                return null;
            }
            // In this case (points only have two element, and not dirty) we should NOT return GEO, because if we returen any value for GEO then prevBeginPoint prevDrawPoint prevDrawControlPoint will be dirty data.
            if (count == 2)
            {
                prevBeginPoint = points[0];
                prevDrawPoint = points[1];
                // Both tuples start as the side points at points[0] facing points[1], so the next
                // call's outline begins exactly there.
                prevDrawPointTuple = currentControlPointTuple = GetSidePoint(points[0].Point, points[0].Point, points[1].Point, points[0].Width);
                return null;
            }

            // calculate Post Processing Begin point and End point.
            var sidePoints = GetSidePoints(points);
            var leftSidePoints = sidePoints.Item1;
            var rightSidePoints = sidePoints.Item2;

            //dirty，data replaced with correct data.
            if (dirty)
            {
                // Index 0 was just computed with itself as its own previous neighbour; the saved
                // control points were computed last time with its true neighbours, so they replace
                // it and the curvature matches across the join.
                leftSidePoints[0] = currentControlPointTuple.Item1;
                rightSidePoints [0] = currentControlPointTuple.Item2;
            }

            // The new piece starts where the previous piece ended (the last midpoint on each
            // side), so consecutive pieces meet without a gap.
            var startLeftPoint = dirty? prevDrawPointTuple.Item1 : leftSidePoints[0];
            var startRightPoint = dirty ? prevDrawPointTuple.Item2 : rightSidePoints[0];
        
            Point endLeftPoint = new Point ();
            Point endRightPoint = new Point ();

            // The last point is left out because its direction depends on the next point, which is
            // not known yet; the next call draws it. needLastPath false ends this piece with an
            // arc instead of a cap through the final side points.
            var found = GetGeometryForSidePoints(leftSidePoints.GetRange(0, count - 1),
                rightSidePoints.GetRange(0, count - 1), startLeftPoint, startRightPoint, ref endLeftPoint, ref endRightPoint, false);

            // Saves state for the next call: the last two points, where this piece ended, and the
            // second-to-last point's side points, which become the next call's control points.
            prevBeginPoint = points[count - 2];
            prevDrawPoint = points[count - 1];
            prevDrawPointTuple = new Tuple<Point, Point>(endLeftPoint, endRightPoint);
            currentControlPointTuple = new Tuple<Point, Point>(leftSidePoints[count - 2], rightSidePoints[count - 2]);
            return found.TryFreeze();
        }

        public static Path GetPathForWidthPoints(List<WidthPoint> points, DrawingAttributes drawingAttributes)
        {
            return GetPathForGeometry(GetGeometryForWidthPoints(points), drawingAttributes);
        }


        /// <summary>
        /// Incremental counterpart; returns null while the ref state is still being primed by the
        /// first one or two points.
        /// </summary>
        public static Path GetPathForWidthPoints(List<WidthPoint> points, DrawingAttributes drawingAttributes, ref WidthPoint? prevBeginPoint, ref WidthPoint? prevDrawPoint, ref Tuple<Point, Point> prevDrawPointTuple, ref Tuple<Point, Point> currentControlPointTuple)
        {
            return GetPathForGeometry(GetGeometryForWidthPoints(points, ref prevBeginPoint,ref prevDrawPoint,ref prevDrawPointTuple, ref currentControlPointTuple), drawingAttributes);
        }

        /// <summary>
        /// Draws a dashed lasso, 2 pixels thick, from normalized points; close joins the end back
        /// to the start. At least one point is needed, because First throws on an empty sequence.
        /// </summary>
        public static Path GetLassoPathWithPoints(List<IPointProto> points, bool close)
        {
            if (BackDoorConfig.LogExtraInfo)
            {
                Logger.CommonLogger.Info($"extralog: {nameof(GetLassoPathWithPoints)}");
            }
            var drawingAttributes = GetDrawingAttributes(LassoColor);
            var pathFigure = new PathFigure();
            var pc = new PointCollection();
            // This sequence is lazy, so it is evaluated twice: once by First and once by the loop
            // below.
            var wps = points.Select(sp => new Point(sp.X * CanvasWidth, sp.Y * CanvasHeight));

            pathFigure.StartPoint = wps.First();
            pathFigure.IsClosed = close;

            // Every point, including the start point again, goes into one PolyBezierSegment, which
            // WPF reads in groups of three: two control points and an end point.
            foreach (var point in wps)
            {
                pc.Add(point);
            }
            var pbs = new PolyBezierSegment
            {
                Points = pc
            };
            var psc = new PathSegmentCollection {pbs};
            pathFigure.Segments = psc;
            var pfc = new PathFigureCollection {pathFigure};

            var lassoGeometry = new PathGeometry();
            lassoGeometry.Figures = pfc;

            lassoGeometry.Freeze();
            
            return new Path
            {
                Stroke = LassoBrush,
                StrokeDashArray = new DoubleCollection() {2, 2},
                StrokeThickness = 2,
                Data = lassoGeometry
            };
        }

        /// <summary>
        /// Only Fill is set, because the geometry is already the stroke's outline; a null geometry
        /// passes through as null.
        /// </summary>
        private static Path GetPathForGeometry(Geometry data, DrawingAttributes drawingAttributes)
        {
            if (BackDoorConfig.LogExtraInfo)
            {
                Logger.CommonLogger.Info($"extralog: {nameof(GetPathForGeometry)}");
            }
            if (data == null)
            {
                return null;
            }
            
            return new Path()
            {
                Data = data,
                Fill = new SolidColorBrush(drawingAttributes.Color).TryFreeze()
            };
        }

        /// <summary>
        /// For each point, uses its previous and next neighbours (the point itself at either end)
        /// to find the outline points half its width to each side. Both returned lists run parallel
        /// to the input.
        /// </summary>
        private static Tuple<List<Point>, List<Point>> GetSidePoints(List<WidthPoint> points)
        {
            var count = points.Count;
            var leftSidePoints = new List<Point>();
            var rightSidePoints = new List<Point>();
            for (var i = 0; i < count; i++)
            {
                var currPoint = points[i].Point;
                var startPoint = i == 0 ? currPoint : points[i - 1].Point;
                var midPoint = currPoint;
                var endPoint = i == count - 1 ? midPoint : points[i + 1].Point;
                var width = points[i].Width;

                var sidePoints = GetSidePoint(startPoint, midPoint, endPoint, width);

                var leftSidePoint = sidePoints.Item1;
                var rightSidePoint = sidePoints.Item2;

                leftSidePoints.Add(leftSidePoint);
                rightSidePoints.Add(rightSidePoint);
            }

            return new Tuple<List<Point>, List<Point>>(leftSidePoints, rightSidePoints);
        }

        /// <summary>
        /// Offsets midPoint by width / 2 to both sides of the path through it. On a straight
        /// stretch the offset is perpendicular to the direction of travel; at a bend it runs along
        /// the difference of the unit directions, which bisects the turn. For start (0,0), mid
        /// (1,0), end (1,0) and width 2: direction (1,0), perpendicular (0,−1), left (1,1), right
        /// (1,−1).
        /// </summary>
        public static Tuple<Point, Point> GetSidePoint(this Point startPoint, Point midPoint, Point endPoint, double width)
        {
            // When all three points are equal there is no direction, so both sides collapse onto
            // the point and the outline has zero width there.
            if (startPoint == midPoint && midPoint == endPoint)
            {
                return new Tuple<Point, Point>(midPoint, midPoint);
            }
            Vector startToMid = new Vector(midPoint.X - startPoint.X, midPoint.Y - startPoint.Y);
            Vector midToEnd = new Vector(endPoint.X - midPoint.X, endPoint.Y - midPoint.Y);

            if (startToMid != ZeroVector)
            {
                double startLength = Math.Sqrt(startToMid.X * startToMid.X + startToMid.Y * startToMid.Y);
                startToMid = new Vector(startToMid.X / startLength, startToMid.Y / startLength);
            }
            if (midToEnd != ZeroVector)
            {
                double endLength = Math.Sqrt(midToEnd.X * midToEnd.X + midToEnd.Y * midToEnd.Y);
                midToEnd = new Vector(midToEnd.X / endLength, midToEnd.Y / endLength);
            }

            // At a stroke's first point the incoming direction is zero, so the outgoing direction
            // is used instead.
            Vector stMid = startToMid == ZeroVector ? midToEnd : startToMid;
            Vector tempVector = new Vector();
            // The cross product of the unit directions is the sine of the turn angle. Below 0.01
            // (about 0.57°) the path counts as straight, or as a full reversal, and a
            // perpendicular is used; on a straight path the difference vector would be near zero.
            if (Math.Abs(startToMid.X * midToEnd.Y - startToMid.Y * midToEnd.X) < 0.01)
            {
                tempVector = new Vector(stMid.Y, -stMid.X);
            }
            else
            {
                tempVector = new Vector(midToEnd.X - startToMid.X, midToEnd.Y - startToMid.Y);
                // The flip keeps the offset on the same side of the travel direction at every
                // point, so the left and right outlines don't swap between bends and straight
                // stretches.
                if (tempVector.X * stMid.Y - tempVector.Y * stMid.X < 0)
                {
                    tempVector = new Vector(-tempVector.X, -tempVector.Y);
                }
            }

            double x = tempVector.X, y = tempVector.Y;
            double length = Math.Sqrt(x * x + y * y);

            Point leftPoint = new Point(midPoint.X - x / length * (width / 2), midPoint.Y - y / length * (width / 2));
            Point rightPoint = new Point(midPoint.X + x / length * (width / 2), midPoint.Y + y / length * (width / 2));
            return new Tuple<Point, Point>(leftPoint, rightPoint);
        }

        /// <summary>
        /// Traces one filled outline: forward along the left side, across the end, back along the
        /// right side and across the start. Each curve uses a side point as its control point and
        /// ends at the midpoint to the next side point, which smooths the polyline. endLeftPoint
        /// and endRightPoint report where each side stopped, so the next incremental piece can
        /// start there.
        /// </summary>
        private static Geometry GetGeometryForSidePoints(List<Point> leftSidePoints, List<Point> rightSidePoints,
            Point startLeftPoint, Point startRightPoint, ref Point endLeftPoint, ref Point endRightPoint, bool needLastPath)
        {
            Point endOfLeftCircle = leftSidePoints.Last(), startOfRightCircle = rightSidePoints[0];

            var sg = new StreamGeometry {FillRule = FillRule.Nonzero};
            using (StreamGeometryContext ctx = sg.Open())
            {
                ctx.BeginFigure(startLeftPoint, true /* is filled */, false /* is closed */);

                // Left sides
                for (var i = 1; i < leftSidePoints.Count; ++i)
                {
                    var currPoint = leftSidePoints[i];
                    var prevPoint = leftSidePoints[i - 1];
                    var controlPoint = GetMidPoint(prevPoint, currPoint);
                    ctx.QuadraticBezierTo(prevPoint, controlPoint, true /* is stroked */, false /* is smooth join */);
                    // After the loop this holds the midpoint of the last two left points.
                    endLeftPoint = controlPoint;
                }

                // Full-stroke mode continues all the way to the final left side point.
                if (needLastPath)
                {
                    ctx.QuadraticBezierTo(endOfLeftCircle, endOfLeftCircle, true /* is stroked */, false /* is smooth join */);
                }

                // Right sides
                for (var i = rightSidePoints.Count - 1; i > 0; --i)
                {
                    var currPoint = rightSidePoints[i];
                    var prevPoint = GetMidPoint(rightSidePoints[i - 1], currPoint);
                    if (i == rightSidePoints.Count - 1)
                    {
                        endRightPoint = prevPoint;
           
                        // Full-stroke mode crosses straight to the last right point for a flat end
                        // cap; incremental mode instead arcs from the left end to the right end,
                        // with a radius equal to the gap between them.
                        if (needLastPath)
                        {
                            ctx.LineTo(currPoint, true, false);
                            ctx.QuadraticBezierTo(currPoint, prevPoint, true, false);
                        }
                        else
                        {
                            double r = GetDistance(endLeftPoint, endRightPoint);
                            ctx.ArcTo(endRightPoint, new Size(r, r), 0, false, SweepDirection.Counterclockwise, true, false);
                        }
                    }
                    else
                    {
                        ctx.QuadraticBezierTo(currPoint, prevPoint, true /* is stroked */, false /* is smooth join */);
                    }
                }
                // Closes the start: a curve through the first right side point to startRightPoint,
                // then a line back to startLeftPoint.
                ctx.QuadraticBezierTo(startOfRightCircle, startRightPoint, true /* is stroked */, false /* is smooth join */);
                ctx.LineTo(startLeftPoint, true /* is stroked */, false /* is smooth join */);
            }
            sg.Freeze();
            return sg;
        }

        private static Point GetMidPoint(Point p1, Point p2)
        {
            return new Point((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2);
        }

        private static double GetDistance(Point p1, Point p2)
        {
            return Math.Sqrt((p1.X - p2.X) * (p1.X - p2.X) + (p1.Y - p2.Y) * (p1.Y - p2.Y));
        }
    }
}
