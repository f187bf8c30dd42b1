/*
 * Stroke that rebuilds a filled outline from its stylus points each time it is drawn, using each
 * point's width, and keeps the last outline in StrokeGeometry.
 */
using System.Linq;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using Tutor.Foundation.Stroke;

namespace Tutor.UI.Canvas
{
    public class BezierStroke : Stroke, IStroke
    {
        public long StrokeId { get; set; }

        public Geometry StrokeGeometry { get; private set; }

        public BezierStroke(StylusPointCollection stylusPoints, DrawingAttributes drawingAttributes)
            : base(stylusPoints, drawingAttributes)
        {
        }

        protected override void DrawCore(DrawingContext drawingContext, DrawingAttributes drawingAttributes)
        {
            var brush = new SolidColorBrush(drawingAttributes.Color);
            brush.Freeze();

            // A zero-thickness pen adds no visible edge, so the fill alone shows the shape.
            var pen = new Pen(brush, 0);

            var geomtry = CanvasDrawingUtils.GetGeometryForWidthPoints(StylusPoints.Select(p => p.GetWidthPointFromStylus()).ToList());
            // StrokeGeometry stays null until the first draw.
            StrokeGeometry = geomtry;
            drawingContext.DrawGeometry(brush, pen, geomtry);
        }
    }
}
