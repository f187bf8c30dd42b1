/*
 * Formats the class clock as elapsed / total, where elapsed arrives in milliseconds and total is
 * the span between two DateTime values.
 */
using System;
using System.Globalization;
using System.Linq;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Convert
{
    public class ClassElapsedTimeConverter : OneWayMultiValueConverterBase
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Any(value => value == null || value == System.Windows.DependencyProperty.UnsetValue))
            {
                return "00:00/00:00";
            }

            long elapsedTime = long.Parse(values[0].ToString());
            DateTime startTime = (DateTime)values[1];
            TimeSpan timeSpan = (DateTime)values[2] - startTime;

            // Example: elapsedTime 125000 gives 02:05. A span of 50 minutes 30 seconds gives
            // 50:30, and because minutes come from TotalMinutes, spans over an hour keep counting
            // past 60.
            return string.Format("{0:00}:{1:00} / {2:00}:{3:00}", elapsedTime / 1000 / 60, (elapsedTime / 1000) % 60, (int)timeSpan.TotalMinutes, timeSpan.Seconds);
        }
    }
}
