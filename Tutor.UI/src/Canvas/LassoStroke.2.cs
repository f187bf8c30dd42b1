/*
 * Draws a stroke as a dashed, closed outline through its stylus points with no fill, and keeps
 * that outline in StrokeGeometry after each draw.
 */
using System.Linq;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;

namespace Tutor.UI.Canvas
{
    public class LassoStroke : Stroke, IStroke
    {
        public Geometry StrokeGeometry { get; private set; }
        public long StrokeId { get; set; } = long.MaxValue;

        public LassoStroke(StylusPointCollection stylusPoints, DrawingAttributes drawingAttributes)
            : base(stylusPoints, drawingAttributes)
        {

        }

        protected override void DrawCore(DrawingContext drawingContext, DrawingAttributes drawingAttributes)
        {
            var pthFigure = new PathFigure();
            var polyLinePointCollection = new PointCollection();
            // Lazy sequence, enumerated twice: once for the start point and once for the segment
            // points.
            var linePoints = StylusPoints.Select(sp => new Point(sp.X, sp.Y));

            // First() throws when the stroke has no points.
            pthFigure.StartPoint = linePoints.First();
            // IsClosed joins the end back to the start point.
            pthFigure.IsClosed = true;
            // Every point, including the start, goes into a poly-Bezier segment, which reads
            // points as two controls followed by an end, so the outline is smoothed rather than
            // passing through each point.
            foreach (var pnt in linePoints)
            {
                polyLinePointCollection.Add(pnt);
            }
            var outer = new PolyBezierSegment();
            outer.Points = polyLinePointCollection;

            var plSegmentColle = new PathSegmentCollection();
            plSegmentColle.Add(outer);
            pthFigure.Segments = plSegmentColle;

            var pthFigureCollection = new PathFigureCollection();
            pthFigureCollection.Add(pthFigure);
            var pthGeometry = new PathGeometry();
            pthGeometry.Figures = pthFigureCollection;

            var brush = new SolidColorBrush(drawingAttributes.Color);
            brush.Freeze();
            const double thickness = 2.0;
            var pen = new Pen(brush, thickness);
            pen.DashStyle = DashStyles.Dash;
            pen.Freeze();
            StrokeGeometry = pthGeometry;
            // Null brush, so only the 2-unit dashed outline is drawn, in the drawing attributes'
            // color.
            drawingContext.DrawGeometry(null, pen, pthGeometry);
        }
    }
}
