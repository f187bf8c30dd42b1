/*
 * Maps a bound value whose text parses as a boolean to an image pack URI: true gives the error
 * image and false gives the right image. Null or unparsable values throw inside the try, are
 * swallowed, and fall back to the right image.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Tutor.UI.View
{
    public class AppVersionImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (Boolean.Parse(value.ToString()))
                {
                    return "pack://application:,,,/Tutor.UI;component/View/Resource/error.png";
                }
                else
                {
                    return "pack://application:,,,/Tutor.UI;component/View/Resource/right.png";
                }
            }
            catch{}

            return "pack://application:,,,/Tutor.UI;component/View/Resource/right.png";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
