/*
 * Shows a count of seconds as minutes and seconds using prime marks, and shows nothing when no
 * value is bound.
 */
using System;
using System.Windows;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.View
{
    public class ElapsedTimeConverter : OneWayValueConverterBase
    {
        public override object Convert(Object value, Type targetType, Object parameter, global::System.Globalization.CultureInfo culture)
        {
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                return string.Empty;
            }

            // The value must be a boxed int for this unboxing cast to work.
            TimeSpan ts = TimeSpan.FromSeconds((int)value);
            // TotalMinutes is truncated and seconds are not zero-padded, so 125 seconds becomes
            // "2'5''".
            return String.Format("{0}'{1}''", (int)ts.TotalMinutes, ts.Seconds);
        }
    }
}
