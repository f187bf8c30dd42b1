/*
 * Draws each replayed stroke as a WPF Path shape and adds it to an observable collection. The base
 * CanvasModel decides which strokes are replayed, and with which lasso offset.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Shapes;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Proto.Interface;
using Tutor.Foundation.Stroke;

namespace Tutor.Student.MVVM.Model
{
    public class PathCanvasModel : CanvasModel<ObservableCollection<Path>>
    {
        public override ObservableCollection<Path> Strokes { get; } = new ObservableCollection<Path>();

        protected override void AddStrokeToCanvas(IStrokeProto stroke, VectorProto vector)
        {
            var drawingAttributes = CanvasDrawingUtils.GetDrawingAttributes((PenType) stroke.PenType, stroke.PenColor, false);
            // Each sample point is shifted by the optional offset and converted to a width point.
            // The list is presized to the point count.
            var widthPointList = new List<WidthPoint>(stroke.PenPoint.Count);
            foreach (var samplePointProto in stroke.PenPoint)
            {
                var widthPoint = CanvasDrawingUtils.GetWidthPointFromProto(samplePointProto, vector);
                widthPointList.Add(widthPoint);
            }
            // A stroke with no points adds no Path, so Strokes can hold fewer items than the
            // commands that were drawn.
            if (widthPointList.Any())
            {
                Path path = CanvasDrawingUtils.GetPathForWidthPoints(widthPointList, drawingAttributes);
                Strokes.Add(path);
            }
        }
    }
}
