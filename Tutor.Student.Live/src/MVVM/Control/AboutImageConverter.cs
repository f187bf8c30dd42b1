/*
 * Returns the red-point badge image when the bound value reads as true, and null otherwise. The
 * image is loaded once, in the static constructor, and every true conversion returns that same
 * instance.
 */
using Tutor.Foundation.Convert;
using System;
using System.Globalization;
using System.Windows.Media.Imaging;

namespace  Tutor.Student.MVVM.Control
{
    public class AboutImageConverter : OneWayValueConverterBase
    {
        private static readonly BitmapImage RedPoint;

        static AboutImageConverter()
        {
            RedPoint = LoadImage("pack://application:,,,/Tutor.UI;component/Control/Resource/redpoint.about.png");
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
                // A null value leaves this false. The value's text is parsed, so a bool or the
                // string "True" both work; text that is neither true nor false makes bool.Parse
                // throw.
                isNewVersion = bool.Parse(value.ToString());
            }

            if (isNewVersion)
                return RedPoint;

            return null;
        }
    }
}
