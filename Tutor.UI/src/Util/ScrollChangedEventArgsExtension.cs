/*
 * What a scroll viewer's change event says about its sizes: the visible area changed (the
 * window was resized) or the content grew or shrank (messages were put in).
 */
using System.Windows.Controls;

namespace Tutor.UI.Util
{
    public static class ScrollChangedEventArgsExtension
    {
        public static bool ScrollViewSizeChanged(this ScrollChangedEventArgs e)
        {
            return e.ViewportHeightChange != 0 || e.ViewportWidthChange != 0;
        }

        public static bool ScrollViewExtentHeightChanged(this ScrollChangedEventArgs e)
        {
            return e.ExtentHeightChange != 0;
        }
    }
}
