/*
 * Draws each replayed stroke as a WPF ink Stroke in a StrokeCollection. The base CanvasModel
 * drives which strokes are drawn and passes any lasso offset.
 */
using System.Linq;
using System.Windows.Ink;
using System.Windows.Input;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Proto.Interface;
using Tutor.Foundation.Stroke;

namespace Tutor.Student.MVVM.Model
{
    public class PointCanvasModel : CanvasModel<StrokeCollection>
    {
        public override StrokeCollection Strokes { get; } = new StrokeCollection();

        protected override void AddStrokeToCanvas(IStrokeProto stroke, VectorProto vector)
        {
            var drawingAttrs = CanvasDrawingUtils.GetDrawingAttributes((PenType) stroke.PenType, stroke.PenColor, false);
            var points = new StylusPointCollection();
            foreach (var samplePoint in stroke.PenPoint)
            {
                points.Add(CanvasDrawingUtils.GetStylusPointFromProto(samplePoint, vector));
            }
            // The WPF Stroke constructor rejects an empty point collection, so point-less strokes
            // are skipped.
            if (points.Any())
            {
                var inkStroke = new Stroke(points, drawingAttrs);
                Strokes.Add(inkStroke);
            }
        }
    }
}
