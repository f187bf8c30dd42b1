/*
 * Routed event payloads: a bar click carries the clicked Time, and a marker mouse action carries
 * the device, the point and the source.
 */
using Tutor.Foundation.Json;
using Tutor.Foundation.Util.Extension;
using System.Windows;
using System.Windows.Controls;

namespace Tutor.Student.MVVM.Control
{
    public class SliderMouseLeftButtonDownEventArgs : RoutedEventArgs
    {
        public long Time { get; set; }
    }

    public class MarkMouseEventArgs : RoutedEventArgs
    {
        public System.Windows.Input.MouseDevice Device { get; set; }
        public Point Point { get; set; }
        public object OriginSource { get; set; }
    }
}
