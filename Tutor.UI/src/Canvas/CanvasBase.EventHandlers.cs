/* Handler types of the drawing board's routed events. */
using System.Windows;

namespace Tutor.UI.Canvas
{
    /// <summary>
    /// Handlers for LassoStrokeCollected get the ids of the dragged strokes and the drop offset,
    /// scaled to the canvas size, when a dragged selection is dropped.
    /// </summary>
    public delegate void LassoStrokeCollectedHandler(object sender, LassoStrokeCollectedEventArgs e);

    public delegate void LassoClosedHandler(object sender, RoutedEventArgs e);

    public delegate void RealtimeStrokeBeginHandler(object sender, RoutedEventArgs e);

    public delegate void RealtimeStrokeContinueHandler(object sender, RealtimeStrokeNewPointsEventArgs e);

    public delegate void RealtimeStrokeEndHandler(object sender, RealtimeStrokeFinishedEventArgs e);

    /// <summary>
    /// Handlers for StrokesErased get the ids of the erased Bezier strokes, sent in one batch when
    /// the device is lifted.
    /// </summary>
    public delegate void StrokesErasedHandler(object sender, StrokesErasedEventArgs e);
}
