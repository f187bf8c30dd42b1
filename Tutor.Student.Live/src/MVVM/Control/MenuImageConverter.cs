/*
 * Maps a bound value to the red-dot menu image: a value whose text parses as true gives the one
 * shared image, and null or false gives no image. The static constructor loads the image once.
 */
using System;
using System.Windows.Media.Imaging;
using Tutor.Foundation.Convert;
using System.Globalization;

namespace Tutor.Student.MVVM.Control
{
    public class MenuImageConverter : OneWayValueConverterBase
    {
        private static readonly BitmapImage RedPoint;

        static MenuImageConverter()
        {
            RedPoint = LoadImage("pack://application:,,,/Tutor.UI;component/Control/Resource/redpoint.menu.png");
        }

        private static BitmapImage LoadImage(string uri)
        {
            var image = new BitmapImage();
            image.BeginInit();
            image.UriSource = new Uri(uri);
            image.EndInit();
            return image;
        }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var isNewVersion = false;
            if (value != null)
            {
                // Any text but true or false, ignoring case, makes bool.Parse throw.
                isNewVersion = bool.Parse(value.ToString());
            }

            if (isNewVersion)
                return MenuImageConverter.RedPoint;

            return null;
        }
    }
}
