/*
 * Builds a BitmapImage from an image path in values[0] and an integer type in values[1], using the
 * URL that UrlFactory formats from them.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media.Imaging;
using Tutor.Foundation;
using Tutor.Foundation.Convert;
using Tutor.Logic.URL;

namespace Tutor.Logic.Converter
{
    public class TutorImageUrlConverter : OneWayMultiValueConverterBase
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything other than exactly two resolved values yields no image.
            if (values.Length != 2 || values[0] == null || values[0] == DependencyProperty.UnsetValue || values[1] == null || values[1] == DependencyProperty.UnsetValue)
            {
                return null;
            }

            var uri = values[0].ToString();
            var type = int.Parse(values[1].ToString());
            // The formatted string must be an absolute URI, or the Uri constructor throws.
            return new BitmapImage(new Uri(UrlFactory.FormatTutorImageUrl(uri, type)));
        }
    }
}
