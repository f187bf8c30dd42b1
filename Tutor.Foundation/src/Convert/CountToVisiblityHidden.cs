/*
 * Shows an element only when a bound count is positive, and uses Hidden, which keeps layout space,
 * for null, zero or negative counts.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Tutor.Foundation.Convert
{
    [ValueConversion(typeof(int), typeof(Visibility))]
    public class CountToVisiblityHidden : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return Visibility.Hidden;
            }

            // The value is read through its text, so a numeric string works too, while non-integer
            // text throws.
            var count = int.Parse(value.ToString());

            return count > 0 ? Visibility.Visible : Visibility.Hidden;
        }
    }
}
