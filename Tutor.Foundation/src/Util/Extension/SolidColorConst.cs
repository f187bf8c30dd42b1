/*
 * Supplies an orange accent brush and three grey text brushes, running from light to dark. Every
 * getter builds a new SolidColorBrush on each read, so no two callers share one instance or can
 * alter another's.
 */
using System.Windows.Media;

namespace Tutor.Foundation.Util.Extension
{
    public static class SolidColorConst
    {
        public static SolidColorBrush Orange
        {
            get { return new SolidColorBrush(Color.FromRgb(255, 116, 0)); }
        }

        public static SolidColorBrush LightTextColor
        {
            get { return new SolidColorBrush(Color.FromRgb(153,153,153)); }
        }

        public static SolidColorBrush NormalTextColor
        {
            get { return new SolidColorBrush(Color.FromRgb(102, 102, 102)); }
        }

        public static SolidColorBrush DarkTextColor
        {
            get { return new SolidColorBrush(Color.FromRgb(51, 51, 51)); }
        }
    }
}
