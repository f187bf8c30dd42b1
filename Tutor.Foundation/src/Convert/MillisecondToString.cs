/*
 * Formats a millisecond duration as two-digit minutes and seconds.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Tutor.Foundation.Convert
{
    [ValueConversion(typeof(double), typeof(string))]
    public class MillisecondToString : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double time = 0;
            // Null counts as zero and shows 00:00.
            if (value != null)
            {
                time = double.Parse(value.ToString());
            }
            // E.g. 125,500 ms gives 02:05; minutes are not wrapped into hours, so 3,900,000 ms
            // shows 65:00.
            return $"{(int)(time / 1000 / 60):D2}:{(int)(time / 1000 % 60):D2}";
        }
    }
}
