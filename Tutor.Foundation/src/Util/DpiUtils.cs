/*
 * The screen DPI of the main window and conversions between design units (1/96 inch) and device
 * pixels. Until Init has run the DPI is taken as 96.
 */
using System.Windows;
using System.Windows.Media;

namespace Tutor.Foundation.Util
{
    /// <summary>
    /// Keeps the DPI that Init reads from a visual and converts sizes with it: scaled values
    /// multiply by DPI/96 and design values divide by it. For example, at 144 DPI the scale is 1.5,
    /// so GetScaledWidth(100) returns 150 and GetDesignWidth(150) returns 100. Init keeps the
    /// earlier values when the visual has no presentation source or composition target.
    /// </summary>
    public static class DpiUtils
    {
        private const double DefaultDpi = 96.0;

        public static double DpiX { get; private set; } = DefaultDpi;

        public static double DpiY { get; private set; } = DefaultDpi;

        public static double CurrentDpiScaleX => DpiX / DefaultDpi;

        public static double CurrentDpiScaleY => DpiY / DefaultDpi;

        public static void Init(Visual visual)
        {
            var source = PresentationSource.FromVisual(visual);
            if (source?.CompositionTarget == null)
            {
                return;
            }
            var transform = source.CompositionTarget.TransformToDevice;
            // M11 and M22 are the horizontal and vertical scales of the device transform, so a
            // factor of 1.25 gives 120 DPI.
            DpiX = DefaultDpi * transform.M11;
            DpiY = DefaultDpi * transform.M22;
        }

        public static double GetScaledWidth(double width)
        {
            return width * CurrentDpiScaleX;
        }

        public static double GetScaledHeight(double height)
        {
            return height * CurrentDpiScaleY;
        }

        public static double GetDesignWidth(double width)
        {
            return width / CurrentDpiScaleX;
        }

        public static double GetDesignHeight(double height)
        {
            return height / CurrentDpiScaleY;
        }
    }
}
