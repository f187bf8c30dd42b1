/*
 * Maps a nullable answer result to one of two shared images. A static constructor loads and
 * freezes both images once, and Convert picks one on each binding update.
 */
using System;
using System.Globalization;
using System.Windows.Media.Imaging;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Control
{
    public class AnswerResultImageConverter : OneWayValueConverterBase
    {
        private static readonly BitmapImage ResultRight;
        private static readonly BitmapImage ResultWrong;

        static AnswerResultImageConverter()
        {
            ResultRight = LoadImage("pack://application:,,,/Tutor.Student.Live;component/Resource/Image/test.result.right.png");
            ResultWrong = LoadImage("pack://application:,,,/Tutor.Student.Live;component/Resource/Image/test.result.wrong.png");
        }

        /// <summary>
        /// UriSource has to be set between BeginInit and EndInit for BitmapImage to load it. Freeze
        /// then makes the image read-only, so the single static instance can be shared by every
        /// binding and thread.
        /// </summary>
        private static BitmapImage LoadImage(string uri)
        {
            var image = new BitmapImage();
            image.BeginInit();
            image.UriSource = new Uri(uri, UriKind.RelativeOrAbsolute);
            image.EndInit();
            image.Freeze();
            return image;
        }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value gives no image rather than the wrong-answer image, and any other value
            // must be a bool.
            if (value == null)
            {
                return null;
            }
            var answer = (bool)value;
            if (!answer)
            {
                return ResultWrong;
            }
            return ResultRight;
        }
    }
}
