/*
 * Maps an AnswerImageType value to one of four check or cross icons. The static constructor loads
 * each icon once from the application's pack resources, so every converter instance returns the
 * same shared BitmapImage objects and Convert only picks among them.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Tutor.Foundation.Convert;
using Tutor.Logic.Model;

namespace Tutor.UI.Convert
{
    public class AnswerImageConverter : OneWayValueConverterBase
    {
        private static readonly BitmapImage CheckRight;
        private static readonly BitmapImage CheckWrong;
        private static readonly BitmapImage CrossRight;
        private static readonly BitmapImage CrossWrong;

        static AnswerImageConverter()
        {
            CheckRight = LoadImage("pack://application:,,,/Tutor.UI;component/Image/Statistics_Icon_CheckRight.png");
            CheckWrong = LoadImage("pack://application:,,,/Tutor.UI;component/Image/Statistics_Icon_CheckWrong.png");
            CrossRight = LoadImage("pack://application:,,,/Tutor.UI;component/Image/Statistics_Icon_CrossRight.png");
            CrossWrong = LoadImage("pack://application:,,,/Tutor.UI;component/Image/Statistics_Icon_CrossWrong.png");
        }

        /// <summary>
        /// Sets the source between BeginInit and EndInit, which a BitmapImage needs before it can
        /// be used.
        /// </summary>
        private static BitmapImage LoadImage(string uri)
        {
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            image.UriSource = new Uri(uri, UriKind.RelativeOrAbsolute);
            image.EndInit();
            return image;
        }
        /// <summary>
        /// A null value or an enum member not listed below gives null. NoStatus gives a transparent
        /// Brush instead of an image. A non-null value of another type throws on the cast.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            switch ((AnswerImageType) value)
            {
                case AnswerImageType.Unknown:
                    return Brushes.Transparent;
                case AnswerImageType.CheckRight:
                    return CheckRight;
                case AnswerImageType.CheckWrong:
                    return CheckWrong;
                case AnswerImageType.CrossRight:
                    return CrossRight;
                case AnswerImageType.CrossWrong:
                    return CrossWrong;
                default:
                    return null;
            }
        }
    }
}
