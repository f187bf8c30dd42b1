/*
 * A mark on a replay slider. Hovering it highlights it and raises the slider's MouseEnterMark /
 * MouseLeaveMark; UpdateToNormalState takes the highlight off again once its info tip is hidden.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Tutor.Foundation.Util.Extension;

namespace Tutor.Student.MVVM.Control
{
    public class SliderMarkShape : Grid
    {
        // A highlighted mark is shown at full opacity.
        private const double NormalOpacity = 0.7;

        public SliderMarkShape()
        {
            Opacity = NormalOpacity;
        }

        public void UpdateToNormalState()
        {
            Opacity = NormalOpacity;
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            Opacity = 1;
            RaiseOnSlider(ReplaySlider.MouseEnterMarkEvent, e);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            RaiseOnSlider(ReplaySlider.MouseLeaveMarkEvent, e);
        }

        private void RaiseOnSlider(RoutedEvent routedEvent, MouseEventArgs e)
        {
            var slider = this.FindVisualParent<ReplaySlider>();
            slider?.RaiseEvent(new MarkMouseEventArgs
            {
                RoutedEvent = routedEvent,
                Device = e.MouseDevice,
                Point = TranslatePoint(new Point(0, 0), slider),
                OriginSource = this
            });
        }
    }
}
