/*
 * Renders a lasso stroke as a closed, dashed outline and keeps that outline. DrawCore builds a
 * closed Bézier path from the stylus points and draws it with a two-unit dashed pen in the
 * stroke's colour. It saves the path in StrokeGeometry on every draw, so that property stays null
 * until the first render.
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

            PathFigure pathFigure = new PathFigure();
            PointCollection polyBezierPoints = new PointCollection();

            // This is a lazy query that is enumerated twice below, and First throws unless there
            // is at least one stylus point.
            var pts = StylusPoints.Select(sp => new Point(sp.X, sp.Y));

            // Get a PathGeometry from the stroke.
            pathFigure.StartPoint = pts.First();
            // Closing the figure adds a line back to the start, so the lasso encloses an area.
            pathFigure.IsClosed = true;

            foreach(var pt in pts)
            {
                polyBezierPoints.Add(pt);
            }

            // PolyBezierSegment reads its points in threes: two control points, then an end point.
            var polyBezierSegment = new PolyBezierSegment();
            polyBezierSegment.Points = polyBezierPoints;

            var pathSegmentCollection = new PathSegmentCollection();
            pathSegmentCollection.Add(polyBezierSegment);

            pathFigure.Segments = pathSegmentCollection;
            
            PathFigureCollection pathFigureCollection = new PathFigureCollection();
            pathFigureCollection.Add(pathFigure);

            PathGeometry path = new PathGeometry();
            path.Figures = pathFigureCollection;
            path.Freeze();

            var brush = new SolidColorBrush(drawingAttributes.Color);
            brush.Freeze();
            var pen = new Pen(brush, 2);
            pen.DashStyle = DashStyles.Dash;
            pen.Freeze();

            this.StrokeGeometry = path;
            // The null brush leaves the interior unfilled, so only the dashed outline is drawn.
            drawingContext.DrawGeometry(null, pen, path);
        }
    }

}
