/*
 * Turns a boolean-like bound value into the menu item's badge: true returns the red-dot bitmap and
 * anything else, including null, returns the transparent brush. The bitmap is loaded once in the
 * static constructor and shared by every converter instance and binding.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Tutor.UI.Control
{
    public class MenuImageConverter : IValueConverter
    {
        /// <summary>
        ///     首页 "我的" 项 红点
        /// </summary>
        private static readonly BitmapImage RedPoint;

        static MenuImageConverter()
        {
            RedPoint = LoadImage("pack://application:,,,/Tutor.UI;component/Control/Resource/redpoint.menu.png");
        }


        /// <summary>
        /// BeginInit and EndInit bracket the UriSource assignment, and the image's settings take
        /// effect at EndInit.
        /// </summary>
        private static BitmapImage LoadImage(string uri)
        {
            var image = new BitmapImage();
            image.BeginInit();
            image.UriSource = new Uri(uri, UriKind.RelativeOrAbsolute);
            image.EndInit();

            return image;
        }


        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var haveNew = false;
            // Null skips parsing and leaves haveNew false, so it maps to the transparent result.
            if (value != null)
            {
                haveNew = bool.Parse(value.ToString());
            }

            if (haveNew)
            {
                return RedPoint;
            }

            return System.Windows.Media.Brushes.Transparent;
        }


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
