/*
 * Turns a bound value into true only when it is a non-empty string; null, empty text and any
 * non-string value all give false.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Tutor.Foundation.Convert
{
    [ValueConversion(typeof(string), typeof(bool))]
    public class CharCountToBoolean : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var str = value as string;
            return !string.IsNullOrEmpty(str);
        }
    }
}
