/*
 * Yields true when the bound value equals the converter parameter, compared with Equals.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Tutor.Foundation.Convert
{
    [ValueConversion(typeof(Enum), typeof(bool))]
    public class EnumEqualToBoolean : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value returns null, not false.
            return value?.Equals(parameter);
        }
    }
}
