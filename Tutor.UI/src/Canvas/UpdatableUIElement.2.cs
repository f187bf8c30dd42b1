/*
 * Holds routed-event data for lasso selection, live pen points, finished strokes and erased
 * strokes on the drawing board, plus an element that keeps its drawing in a retained group.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace Tutor.UI.Canvas
{
    public class LassoStrokeCollectedEventArgs : RoutedEventArgs
    {
        public long[] SelectedStrokeIds { get; set; }
        public Vector Direction { get; set; }
    }

    public class RealtimeStrokeNewPointsEventArgs: RoutedEventArgs
    {
        public Foundation.Stroke.WidthPoint[] LatestPoints { get; set; }
    }

    public class RealtimeStrokeFinishedEventArgs : RoutedEventArgs
    {
        public Foundation.Stroke.WidthPoint[] RealtimePoints { get; set; }
    }

    public class StrokesErasedEventArgs : RoutedEventArgs
    {
        public long[] ErasedStrokesId { get; set; }
    }

    public class UpdatableUIElement : UIElement
    {
        /// <summary>
        /// OnRender draws this group only once. WPF keeps it in the render tree, so a later Redraw
        /// shows up without another OnRender pass.
        /// </summary>
        DrawingGroup BackingStore { get; } = new DrawingGroup();

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            drawingContext.DrawDrawing(BackingStore);
        }

        /// <summary>
        /// Open throws away the group's previous content, and whatever fn draws takes its place
        /// when Close is called.
        /// </summary>
        public void Redraw(Action<DrawingContext> fn)
        {
            var drawingContext = this.BackingStore.Open();
            fn(drawingContext);
            drawingContext.Close();
        }
    }
}
