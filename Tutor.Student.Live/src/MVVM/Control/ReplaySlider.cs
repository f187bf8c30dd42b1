/*
 * The progress bar of the lesson replay rooms: a slider over the replay time (TotalNpt, in ms)
 * whose marks (SliderMarkShape, laid out by ReplayMarkPanel) raise MouseEnterMark and
 * MouseLeaveMark.
 */
using System.Windows;
using System.Windows.Controls;

namespace Tutor.Student.MVVM.Control
{
    public class ReplaySlider : Slider
    {
        /// <summary>
        /// Signature shared by both mark events; the args carry the mouse device, the mark's
        /// top-left point relative to the slider, and the mark that raised it.
        /// </summary>
        public delegate void MarkMouseEventHandler(object sender, MarkMouseEventArgs e);

        /// <summary>
        /// Bubble routing: SliderMarkShape raises these on the slider itself, so handlers on the
        /// slider or any of its ancestors receive them.
        /// </summary>
        public static readonly RoutedEvent MouseEnterMarkEvent = EventManager.RegisterRoutedEvent(
            "MouseEnterMark", RoutingStrategy.Bubble, typeof(MarkMouseEventHandler), typeof(ReplaySlider));

        public static readonly RoutedEvent MouseLeaveMarkEvent = EventManager.RegisterRoutedEvent(
            "MouseLeaveMark", RoutingStrategy.Bubble, typeof(MarkMouseEventHandler), typeof(ReplaySlider));

        public static readonly DependencyProperty TotalNptProperty = DependencyProperty.Register(
            "TotalNpt", typeof(long), typeof(ReplaySlider), new FrameworkPropertyMetadata(0L, OnTotalNptChanged));

        /// <summary>
        /// CLR wrapper so handlers can be attached with += while the event itself stays routed
        /// through AddHandler and RemoveHandler.
        /// </summary>
        public event MarkMouseEventHandler MouseEnterMark
        {
            add { AddHandler(MouseEnterMarkEvent, value); }
            remove { RemoveHandler(MouseEnterMarkEvent, value); }
        }

        public event MarkMouseEventHandler MouseLeaveMark
        {
            add { AddHandler(MouseLeaveMarkEvent, value); }
            remove { RemoveHandler(MouseLeaveMarkEvent, value); }
        }

        public long TotalNpt
        {
            get { return (long)GetValue(TotalNptProperty); }
            set { SetValue(TotalNptProperty, value); }
        }

        /// <summary>
        /// Maximum follows TotalNpt, so a TotalNpt of 90000 makes the slider range end at 90000 ms.
        /// Until TotalNpt first changes, Maximum keeps its own default.
        /// </summary>
        private static void OnTotalNptChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ReplaySlider)d).Maximum = (long)e.NewValue;
        }
    }
}
