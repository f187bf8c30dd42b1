/*
 * Converts pen points between their normalized wire form (fractions of the canvas) and canvas
 * pixels, and turns lists of points that carry widths into filled WPF outlines. Every conversion
 * reads the static CanvasWidth and CanvasHeight, and GetStylusPointFromProto also reads
 * StrokeTransform, so these must describe the current canvas before any call. A stroke outline is
 * built in two steps. First, each point gets two side points, placed half its width to either
 * side. Then the left side is traced forward and the right side backward with quadratic Béziers
 * through midpoints, forming one closed path-markup string that Geometry.Parse reads. The
 * overloads with ref parameters draw a live stroke in chunks. They carry the last points and side
 * points between calls, so each chunk starts where the previous one ended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Proto.Interface;
using Tutor.Foundation.Util;

namespace Tutor.Foundation.Stroke
{
    public class CanvasDrawingUtils
    {
        /// <summary>
        /// A proto width w becomes w * 1.75 * CanvasWidth / 1053 canvas units. For example, with
        /// CanvasWidth 2106, a width of 1 gives 3.5. A width of 0 or less falls back to 1.75.
        /// </summary>
        public const double NormalizedStrokeWidth = 1.75;
        public const double InputScreenWidth = 1053.0;
        /// <summary>
        /// GetSidePoint compares vectors against this exact zero to detect repeated points.
        /// </summary>
        public static readonly Vector ZeroVector = new Vector(0, 0);
        public static Color LassoColor = Color.FromRgb(0, 155, 253);
        /// <summary>
        /// This brush is created from LassoColor once, when the type is initialized. Assigning
        /// LassoColor later does not change the brush.
        /// </summary>
        public static SolidColorBrush LassoBrush = new SolidColorBrush(LassoColor);
        private const int DefaultColorValue = 0;
        /// <summary>
        /// These static sizes are shared by every conversion in this class. The methods that
        /// convert back to proto form divide by them, so they must be non-zero.
        /// </summary>
        public static double CanvasWidth;
        public static double CanvasHeight;
        public static StrokeTransform StrokeTransform;

        public static DrawingAttributes GetDrawingAttributes(PenType pen, int colorValue = DefaultColorValue, bool ignorePressure = false)
        {
            Color color;
            // A colorValue of 0 selects the pen's own color, so 0 cannot be chosen as an explicit
            // color value.
            if (colorValue == DefaultColorValue)
            {
                switch (pen)
                {
                    case PenType.Blue:
                        color = Colors.Blue;
                        break;
                    case PenType.Red:
                        color = Colors.Red;
                        break;
                    case PenType.Green:
                        // The Green pen maps to Lime, and any pen not listed falls back to Blue.
                        color = Colors.Lime;
                        break;
                    default:
                        color = Colors.Blue;
                        break;
                }
            }
            else
            {
                color = colorValue.ToColor();
            }
            return GetDrawingAttributes(color, ignorePressure);
        }

        public static DrawingAttributes GetDrawingAttributes(Color color, bool ignorePressure = false)
        {
            // The size is fixed at 1.5 whatever the pen, so callers that need real stroke widths
            // carry them separately on each point.
            return new DrawingAttributes
            {
                Width = 1.5,
                Height = 1.5,
                Color = color,
                IgnorePressure = ignorePressure
            };
        }

        public static StylusPoint GetStylusPointFromProto(IPointProto penPoint, VectorProto? proto)
        {
            // The point's width in canvas units, computed as in GetWidthPointFromProto, is turned
            // into a pressure factor in the range [0.2, 1].
            var pressureFactor = CalculatePressureFactor(penPoint.Width > 0
                ? penPoint.Width * NormalizedStrokeWidth * CanvasWidth / InputScreenWidth
                : NormalizedStrokeWidth);
            double x, y;
            // Worked example: with X = 0.5, no offset, Scale 0.5, Left 0.25 and CanvasWidth 1000,
            // the result is (0.5 * 0.5 + 0.25) * 1000 = 500. The offset vector is added before
            // scaling, in normalized units.
            if (StrokeTransform is not null)
            {
                x = ((penPoint.X + (proto?.X ?? 0)) * StrokeTransform.Scale + StrokeTransform.Left) * CanvasWidth;
                y = ((penPoint.Y + (proto?.Y ?? 0)) * StrokeTransform.Scale + StrokeTransform.Top) * CanvasHeight;
                // After scaling, the pressure is capped only at 1. A Scale below 1 can push it
                // under the 0.2 floor that CalculatePressureFactor applies.
                pressureFactor = Math.Min(pressureFactor * (float)StrokeTransform.Scale, 1f);
            }
            else
            {
                x = (penPoint.X + (proto?.X ?? 0)) * CanvasWidth;
                y = (penPoint.Y + (proto?.Y ?? 0)) * CanvasHeight;
            }
            return new StylusPoint
            {
                X = x,
                Y = y,
                PressureFactor = pressureFactor
            };
        }

        public static StylusPoint GetStylusPointFromWidthPoint(WidthPoint widthPoint)
        {
            return new StylusPoint
            {
                X = widthPoint.X,
                Y = widthPoint.Y,
                PressureFactor = CalculatePressureFactor(widthPoint.Width)
            };
        }

        public static WidthPoint GetWidthPointFromStylus(StylusPoint stylusPoint)
        {
            return new WidthPoint
            {
                X = stylusPoint.X,
                Y = stylusPoint.Y,
                Width = CalculateWidth(stylusPoint.PressureFactor)
            };
        }

        private static double CalculateWidth(float pressureFactor = 0.5f)
        {
            // This is the inverse of CalculatePressureFactor. A pressure of 0.4 gives 2.5 * 0.4 +
            // 0.75 = 1.75. Pressures below 0.2 count as 0.2, so the smallest width is 1.25.
            return 2.5 * Math.Max(pressureFactor, 0.2) + 0.75;
        }
        
        // width range -> [0.75, 3.25]
        private static float CalculatePressureFactor(double width)
        {
            // Example: a width of 1.75 gives 0.4. A width of 0.5 gives -0.1, which is clamped to
            // 0.2 and maps back to a width of 1.25, so widths below 1.25 do not round-trip. The
            // clamp also keeps the value inside the 0 to 1 range that StylusPoint.PressureFactor
            // accepts.
            var r = (float)((width - 0.75) / 2.5);
            return Math.Min(Math.Max(0.2f, r), 1);
        }

        public static WidthPoint GetWidthPointFromProto(IPointProto penPoint, VectorProto? vector = null)
        {
            // Unlike GetStylusPointFromProto, this method does not apply StrokeTransform.
            return new WidthPoint
            {
                X = (penPoint.X + (vector?.X ?? 0)) * CanvasWidth,
                Y = (penPoint.Y + (vector?.Y ?? 0)) * CanvasHeight,
                Width = penPoint.Width > 0
                    ? penPoint.Width * NormalizedStrokeWidth * CanvasWidth / InputScreenWidth
                    : NormalizedStrokeWidth
            };
        }

        public static T GetProtoFromWidthPoint<T>(WidthPoint point) where T : IPointProto, new()
        {
            // This reverses GetWidthPointFromProto. With CanvasWidth 1053, a width of 1.75 gives
            // back 1. A proto width of 0 that was read as 1.75 therefore comes back as 1, not 0.
            return new T
            {
                X = (float)(point.X / CanvasWidth),
                Y = (float)(point.Y / CanvasHeight),
                Width = (float)(point.Width * InputScreenWidth / NormalizedStrokeWidth / CanvasWidth),
            };
        }
        
        public static T GetProtoFromStylusPoint<T>(StylusPoint point) where T : IPointProto, new()
        {
            return new T
            {
                X = (float)(point.X / CanvasWidth),
                Y = (float)(point.Y / CanvasHeight),
                Width = (float)(CalculateWidth(point.PressureFactor) * InputScreenWidth / NormalizedStrokeWidth / CanvasWidth),
            };
        }

        public static Geometry GetGeometryForWidthPoints(List<WidthPoint> points)
        {
            var count = points.Count;
            if (count == 0)
            {
                return null;
            }
            // A single point is drawn as a dot whose diameter equals its width.
            if (count == 1)
            {
                var p = points[0];
                return new EllipseGeometry
                {
                    RadiusX = p.Width / 2,
                    RadiusY = p.Width / 2,
                    Center = p.Point
                };
            }
            // Passing true for needLastPath closes the tail with a straight cap through the last
            // side points.
            var sidePoints = GetSidePoints(points.ToList());
            var leftSidePoints = sidePoints.Item1;
            var rightSidePoints = sidePoints.Item2;
            Point endLeftPoint = default;
            Point endRightPoint = default;
            return GetGeometryForSidePoints(leftSidePoints, rightSidePoints, leftSidePoints[0], rightSidePoints[0],
                ref endLeftPoint, ref endRightPoint, true);
        }

        public static Geometry GetGeometryForWidthPoints(
            List<WidthPoint> points,
            ref WidthPoint? prevBeginPoint,
            ref WidthPoint? prevDrawPoint,
            ref Tuple<Point, Point> prevDrawPointTuple,
            ref Tuple<Point, Point> currentControlPointTuple)
        {
            // A stroke counts as continuing only when all four ref values carry state from an
            // earlier call on the same stroke. To start a new stroke, pass them as null.
            var isNotFirstStroke = prevBeginPoint is not null && prevDrawPoint is not null
                                                              && prevDrawPointTuple is not null &&
                                                              currentControlPointTuple is not null;
            if (isNotFirstStroke)
            {
                // The carried points are inserted into the caller's list, so that list is changed
                // by this call.
                points.Insert(0, prevBeginPoint!.Value);
                points.Insert(1, prevDrawPoint!.Value);
            }
            else if (prevDrawPoint is not null)
            {
                points.Insert(0, prevDrawPoint.Value);
            }

            var count = points.Count;
            if (count == 0)
            {
                return null;
            }
            // With one point there is nothing to draw yet. The point is kept so the next call can
            // prepend it.
            if (count == 1)
            {
                prevDrawPoint = points[0];
                return null;
            }
            // With two points, both are kept, and both tuples start as the side points of the
            // first point, computed with the direction toward the second point. Still no geometry
            // is returned.
            if (count == 2)
            {
                prevBeginPoint = points[0];
                prevDrawPoint = points[1];
                prevDrawPointTuple = currentControlPointTuple = GetSidePoint(points[0].Point, points[0].Point, points[1].Point, points[0].Width);
                return null;
            }
            var sidePoints = GetSidePoints(points);
            var leftSidePoints = sidePoints.Item1;
            var rightSidePoints = sidePoints.Item2;
            // GetSidePoints treats index 0 as an endpoint, so it would give that point different
            // side points from the ones computed on the previous call, when the point still had a
            // predecessor. Reusing the stored tuple keeps the joint between chunks continuous.
            if (isNotFirstStroke)
            {
                leftSidePoints[0] = currentControlPointTuple!.Item1;
                rightSidePoints[0] = currentControlPointTuple.Item2;
            }
            Point endLeftPoint, endRightPoint;
            endLeftPoint = default;
            endRightPoint = default;
            // A continuing chunk starts at the midpoints where the previous chunk's outline ended,
            // so the pieces meet without a gap.
            var drawingLeftSidePoint = isNotFirstStroke ? prevDrawPointTuple!.Item1 : leftSidePoints[0];
            var drawingRightSidePoint = isNotFirstStroke ? prevDrawPointTuple!.Item2 : rightSidePoints[0];
            // The last point is left out here. It becomes prevDrawPoint and is drawn by the next
            // call, once its following neighbor is known.
            var data = GetGeometryForSidePoints(
                leftSidePoints.GetRange(0, count - 1),
                rightSidePoints.GetRange(0, count - 1),
                drawingLeftSidePoint, drawingRightSidePoint,
                ref endLeftPoint, ref endRightPoint, false);;
            // For example, with points [b, c, d], the next call receives c and d, the end
            // midpoints of this outline, and the side points of c.
            prevBeginPoint = points[count - 2];
            prevDrawPoint = points[count - 1];
            prevDrawPointTuple = new Tuple<Point, Point>(endLeftPoint, endRightPoint);
            currentControlPointTuple = new Tuple<Point, Point>(leftSidePoints[count - 2], rightSidePoints[count - 2]);
            return data;
        }


        public static Path GetPathForWidthPoints(List<WidthPoint> points, DrawingAttributes drawingAttributes)
        {
            return GetPathForGeometry(GetGeometryForWidthPoints(points), drawingAttributes);
        }

        public static Path GetPathForWidthPoints(
            List<WidthPoint> points,
            DrawingAttributes drawingAttributes,
            ref WidthPoint? prevBeginPoint,
            ref WidthPoint? prevDrawPoint,
            ref Tuple<Point, Point> prevDrawPointTuple,
            ref Tuple<Point, Point> currentControlPointTuple)
        {
            return GetPathForGeometry(GetGeometryForWidthPoints(points, ref prevBeginPoint, ref prevDrawPoint,
                ref prevDrawPointTuple, ref currentControlPointTuple), drawingAttributes);
        }

        public static Path GetLassoPathWithPoints(List<IPointProto> points, bool close)
        {
            var drawingAttributes = GetDrawingAttributes(LassoColor);
            var pf = new PathFigure();
            var pc = new PointCollection();
            // This projection is lazy, and First() throws when points is empty, so at least one
            // point is required.
            var ipcp = points.Select(sp => new Point(sp.X * CanvasWidth, sp.Y * CanvasHeight));
            pf.StartPoint = ipcp.First();
            pf.IsClosed = close;
            foreach (var p in ipcp) pc.Add(p);
            // Every mapped point, including the start point, is added to a single
            // PolyBezierSegment.
            var pbs = new PolyBezierSegment();
            pbs.Points = pc;
            var psc = new PathSegmentCollection();
            psc.Add(pbs);
            pf.Segments = psc;
            var pfc = new PathFigureCollection();
            pfc.Add(pf);
            var pg = new PathGeometry();
            pg.Figures = pfc;
            var brush = new SolidColorBrush(drawingAttributes.Color);
            brush.Freeze();
            var pen=new Pen(brush, 2);
            pen.DashStyle = DashStyles.Dash;
            pen.Freeze();
            var path = new System.Windows.Shapes.Path
            {
                Stroke = LassoBrush,
                StrokeDashArray = new DoubleCollection() { 2, 2 },
                StrokeThickness = 2,
                Data = pg,
            };
            return path;
        }

        private static Path GetPathForGeometry(Geometry data, DrawingAttributes drawingAttributes)
        {
            // Returns null when the geometry builders produced nothing, such as for an empty list
            // or the early points of a live stroke.
            if (data is null)
            {
                return null;
            }

            // The outline is filled and has no stroke, so the visible width comes from the
            // geometry itself.
            return new Path
            {
                Data = data,
                Fill = new SolidColorBrush(drawingAttributes.Color)
            };
        }

        private static Tuple<List<Point>, List<Point>> GetSidePoints(List<WidthPoint> points)
        {
            var count = points.Count;
            var leftSidePoints = new List<Point>();
            var rightSidePoints = new List<Point>();
            for (var i = 0; i < count; i++)
            {
                var p = points[i].Point;
                // The first and last points use themselves as their missing neighbor, so their
                // side direction comes only from the one real segment.
                var prevP = i == 0 ? p : points[i - 1].Point;
                var nextP = i == count - 1 ? p : points[i + 1].Point;
                var width = points[i].Width;
                var sidePoint = GetSidePoint(prevP, p, nextP, width);
                leftSidePoints.Add(sidePoint.Item1);
                rightSidePoints.Add(sidePoint.Item2);
            }
            return new Tuple<List<Point>, List<Point>>(leftSidePoints, rightSidePoints);
        }

        public static Tuple<Point, Point> GetSidePoint(Point startPoint, Point midPoint, Point endPoint, double width)
        {
            // When all three points coincide, the outline has zero width at this point.
            if (startPoint == midPoint && midPoint == endPoint)
            {
                return new Tuple<Point, Point>(midPoint, midPoint);
            }
            var start2MidVector = new Vector(midPoint.X - startPoint.X, midPoint.Y - startPoint.Y);
            var mid2EndVector = new Vector(endPoint.X - midPoint.X, endPoint.Y - midPoint.Y);

            if (start2MidVector != ZeroVector)
            {
                var s2mVectorLength = Math.Sqrt(start2MidVector.X * start2MidVector.X +
                                                start2MidVector.Y * start2MidVector.Y);
                // Both segment vectors are scaled to unit length, so the cross product below is
                // the sine of the turn angle.
                start2MidVector = new Vector(start2MidVector.X / s2mVectorLength, start2MidVector.Y / s2mVectorLength);
            }
            if (mid2EndVector != ZeroVector)
            {
                var m2eVectorLength = Math.Sqrt(mid2EndVector.X * mid2EndVector.X +
                                                mid2EndVector.Y * mid2EndVector.Y);
                mid2EndVector = new Vector(mid2EndVector.X / m2eVectorLength, mid2EndVector.Y / m2eVectorLength);
            }

            var directionalVector = start2MidVector == ZeroVector ? mid2EndVector : start2MidVector;

            var vectorXMulY = start2MidVector.X * mid2EndVector.Y;
            var vectorYMulX = start2MidVector.Y * mid2EndVector.X;

            Vector resultVector;
            // If the sine is below 0.01, the segments are treated as straight. This includes
            // endpoints with one zero vector and near-reversals.
            if (Math.Abs(vectorXMulY - vectorYMulX) < 0.01)
            {
                // This rotates the direction a quarter turn, giving (y, -x). Its cross with the
                // direction is x² + y², which is positive.
                resultVector = new Vector(directionalVector.Y, -directionalVector.X);
            }
            else
            {
                // The difference of the unit vectors points into the bend. It is flipped when
                // needed so its cross with the direction is never negative, matching the straight
                // branch and keeping Item1 and Item2 on the same sides along the stroke.
                resultVector = new Vector(mid2EndVector.X - start2MidVector.X, mid2EndVector.Y - start2MidVector.Y);
                var crossY = resultVector.X * directionalVector.Y - resultVector.Y * directionalVector.X;
                if (crossY < 0)
                {
                    resultVector = new Vector(-resultVector.X, -resultVector.Y);
                }
            }

            var x = resultVector.X;
            var y = resultVector.Y;
            var vLength = Math.Sqrt(x * x + y * y);
            // Example: start (0,0), mid (1,0), end (2,0) and width 2 give the vector (0,-1). Item1
            // is (1,1) and Item2 is (1,-1). The offset is always width/2, with no miter
            // adjustment. Callers pass at least two side points, because Last() throws on an empty
            // list.
            var resultSide1 = new Point(midPoint.X - x / vLength * (width / 2), midPoint.Y - y / vLength * (width / 2));
            var resultSide2 = new Point(midPoint.X + x / vLength * (width / 2), midPoint.Y + y / vLength * (width / 2));
            return new Tuple<Point, Point>(resultSide1, resultSide2);
        }

        private static Geometry GetGeometryForSidePoints(List<Point> leftSidePoints, List<Point> rightSidePoints,
            Point startLeftPoint, Point startRightPoint, ref Point endLeftPoint, ref Point endRightPoint,
            bool needLastPath)
        {
            var sb = new StringBuilder();
            var lastLeftPoint = leftSidePoints.Last();
            var firstRightPoint = rightSidePoints[0];

            // The invariant culture keeps '.' as the decimal separator whatever the system
            // culture, because Geometry.Parse requires it. "F 1" selects the Nonzero fill rule.
            sb.Append(FormattableString.Invariant(
                $"F 1 M {startLeftPoint.X},{startLeftPoint.Y} ")); // 起点，注意不要使用`f1`表示回到起点，会被认为是不闭合。

            // Each left point is used as a Bézier control point, with the curve ending at the
            // midpoint toward the next point. The left edge therefore passes smoothly through
            // midpoints, not through the side points themselves.
            for (var i = 1; i < leftSidePoints.Count; i++)
            {
                var leftTarget = leftSidePoints[i];
                var leftControl = leftSidePoints[i - 1];
                var leftEnd = GetMidPoint(leftControl, leftTarget);

                sb.Append(
                    FormattableString.Invariant(
                        $"Q {leftControl.X},{leftControl.Y} {leftEnd.X},{leftEnd.Y} "));

                endLeftPoint = leftEnd;
            }


            // A degenerate curve to the last left point makes the edge reach it exactly before the
            // cap.
            if (needLastPath)
            {
                sb.Append(
                    FormattableString.Invariant($"Q {lastLeftPoint.X},{lastLeftPoint.Y} {lastLeftPoint.X},{lastLeftPoint.Y}"));
            }

            // The right edge is traced in reverse, with its first segment handled specially
            // because it forms the cap.
            for (var i = rightSidePoints.Count - 1; i > 0; i--)
            {
                var rightTarget = rightSidePoints[i];
                var rightLineEnd = GetMidPoint(rightSidePoints[i - 1], rightTarget);
                if (i == rightSidePoints.Count - 1)
                {
                    endRightPoint = rightLineEnd;
                    if (needLastPath)
                    {
                        // Closed tail: a straight line goes across to the last right point, and
                        // then the midpoint curves continue.
                        sb.Append(
                            FormattableString.Invariant($"L {rightTarget.X},{rightTarget.Y} "));

                        sb.Append(
                            FormattableString.Invariant(
                                $"Q {rightTarget.X},{rightTarget.Y} {rightLineEnd.X},{rightLineEnd.Y} "));
                    }
                    else
                    {
                        // Open tail of a live chunk: an arc joins the left end midpoint to the
                        // right end midpoint. Its radius equals the distance between them, so the
                        // arc spans 60 degrees rather than a half circle.
                        var distance = GetDistance(endLeftPoint, endRightPoint);
                        sb.Append(FormattableString.Invariant($"A {new Size(distance, distance)} {0d} {0} {0} {endRightPoint}"));
                    }
                }
                else
                {
                    sb.Append(
                        FormattableString.Invariant(
                            $"Q {rightTarget.X},{rightTarget.Y} {rightLineEnd.X},{rightLineEnd.Y} "));
                }
            }

            // The outline is closed back to the given start points. In a live chunk, these are the
            // previous chunk's end midpoints.
            sb.Append(
                FormattableString.Invariant($"Q {firstRightPoint.X},{firstRightPoint.Y} {startRightPoint.X},{startRightPoint.Y} "));
            sb.Append(
                FormattableString.Invariant($"L {startLeftPoint.X},{startLeftPoint.Y} "));
            sb.Append("Z");

            return Geometry.Parse(sb.ToString());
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
