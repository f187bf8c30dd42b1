/*
 * Routed event data for canvas stroke events: a lasso selection with a direction vector, realtime
 * stroke points as they arrive and when the stroke finishes, and erased stroke ids.
 */
using System.Windows;
using Tutor.Foundation.Stroke;

namespace Tutor.UI.Canvas {
    public class LassoStrokeCollectedEventArgs : RoutedEventArgs 
    {
        public long[] SelectedStrokeIds { get; set;}
        public Vector Direction { get; set; }
    }

    public class RealtimeStrokeNewPointsEventArgs : RoutedEventArgs
    {
        public WidthPoint[] LatestPoints { get; set; }
    }

    public class RealtimeStrokeFinishedEventArgs : RoutedEventArgs
    {
        public WidthPoint[] RealtimePoints { get; set; }
    }

    public class StrokesErasedEventArgs : RoutedEventArgs
    {
        public long[] ErasedStrokesId { get; set; }
    }
}
