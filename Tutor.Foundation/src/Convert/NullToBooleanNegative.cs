/*
 * Reports whether the bound value is missing: true only for null, false for any object, even an
 * empty string.
 */
using System;
using System.Globalization;

namespace Tutor.Foundation.Convert
{
    public class NullToBooleanNegative : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null;
        }
    }
}
