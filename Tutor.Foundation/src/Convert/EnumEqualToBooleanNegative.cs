/*
 * Yields the negation of whether the bound value equals the converter parameter.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Tutor.Foundation.Convert
{
    [ValueConversion(typeof(Enum), typeof(bool))]
    public class EnumEqualToBooleanNegative : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value makes the lifted negation return null rather than true.
            return !value?.Equals(parameter);
        }
    }
}
