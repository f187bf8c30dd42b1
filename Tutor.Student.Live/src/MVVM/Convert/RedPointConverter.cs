/*
 * Maps a flag to a shared red-dot bitmap or to a transparent brush, so a bound image or fill shows
 * the dot only when the flag is true. The bitmap is loaded once in the static constructor from a
 * pack URI into the application's resources, and every conversion reuses it.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Convert
{
    public class RedPointConverter : OneWayValueConverterBase
    {
        private static readonly BitmapImage RedPoint;

        static RedPointConverter()
        {
            RedPoint = LoadImage("pack://application:,,,/Tutor.Student.Live;component/Resource/Image/redpoint.png");
        }

        /// <summary>
        /// BeginInit and EndInit bracket the UriSource assignment so the bitmap initializes from
        /// that source.
        /// </summary>
        private static BitmapImage LoadImage(string uri)
        {
            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.UriSource = new Uri(uri, UriKind.RelativeOrAbsolute);
            bitmap.EndInit();
            return bitmap;
        }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool hasNewQuestion = false;
            // Null counts as false. Other values are parsed from their text, and "True" or "false"
            // parse in any letter case.
            if (value != null)
            {
                hasNewQuestion = bool.Parse(value.ToString());
            }

            if (hasNewQuestion)
            {
                return RedPoint;
            }
            else
            {
                return Brushes.Transparent;
            }
        }
    }
}
