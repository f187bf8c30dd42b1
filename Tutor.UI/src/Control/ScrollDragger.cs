/* Lets the left mouse button drag the content of a ScrollViewer; the offset moves by the mouse distance times the speed. */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Tutor.UI.Control
{
    /// <summary>
    /// Hooks the ScrollViewer's preview events in the constructor and unhooks them in Dispose;
    /// preview events let it see the mouse before the controls inside.
    /// </summary>
    public class ScrollDragger : IDisposable
    {
        private readonly ScrollViewer _scrollViewer;
        private readonly double _speed;
        /// <summary>
        /// Press point; null means no press is tracked, and mouse up or lost capture clears it.
        /// </summary>
        private Point? _start;
        private double _startHorizontalOffset;
        private double _startVerticalOffset;
        /// <summary>
        /// True only while this dragger holds mouse capture; LostMouseCapture resets it.
        /// </summary>
        private bool _dragging;

        public ScrollDragger(ScrollViewer scrollViewer, double speed)
        {
            _scrollViewer = scrollViewer;
            _speed = speed;
            _scrollViewer.PreviewMouseLeftButtonDown += OnMouseDown;
            _scrollViewer.PreviewMouseMove += OnMouseMove;
            _scrollViewer.PreviewMouseLeftButtonUp += OnMouseUp;
            _scrollViewer.LostMouseCapture += OnLostMouseCapture;
        }

        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Not marked handled, so the press still reaches the controls inside.
            _start = e.GetPosition(_scrollViewer);
            _startHorizontalOffset = _scrollViewer.HorizontalOffset;
            _startVerticalOffset = _scrollViewer.VerticalOffset;
        }

        /// <summary>
        /// Dragging starts only once the mouse has moved past the system drag distance, so a plain
        /// click still reaches the controls inside.
        /// </summary>
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (_start == null || e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }
            // Offsets are set from the press-time offsets plus the total delta, not stepped per
            // move. Example: speed 1.5, offset 100, mouse 40 px left gives 100 - (-40 × 1.5) =
            // 160, so the content follows the mouse.
            var delta = e.GetPosition(_scrollViewer) - _start.Value;
            if (!_dragging)
            {
                if (Math.Abs(delta.X) < SystemParameters.MinimumHorizontalDragDistance &&
                    Math.Abs(delta.Y) < SystemParameters.MinimumVerticalDragDistance)
                {
                    return;
                }
                // If capture fails _dragging stays false; this move still scrolls and the
                // threshold is checked again on the next one.
                _dragging = _scrollViewer.CaptureMouse();
            }
            _scrollViewer.ScrollToHorizontalOffset(_startHorizontalOffset - delta.X * _speed);
            _scrollViewer.ScrollToVerticalOffset(_startVerticalOffset - delta.Y * _speed);
            e.Handled = true;
        }

        private void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (_dragging)
            {
                // Releasing capture raises LostMouseCapture, which ends the drag; handling the up
                // stops it from reaching the controls inside.
                _scrollViewer.ReleaseMouseCapture();
                e.Handled = true;
            }
            _start = null;
        }

        private void OnLostMouseCapture(object sender, MouseEventArgs e)
        {
            _dragging = false;
            _start = null;
        }

        public void Dispose()
        {
            // Only detaches the handlers; a drag in progress keeps its mouse capture.
            _scrollViewer.PreviewMouseLeftButtonDown -= OnMouseDown;
            _scrollViewer.PreviewMouseMove -= OnMouseMove;
            _scrollViewer.PreviewMouseLeftButtonUp -= OnMouseUp;
            _scrollViewer.LostMouseCapture -= OnLostMouseCapture;
        }
    }
}
