/*
 * Formats two millisecond counts as minutes:seconds in the form elapsed / total, or zeros when
 * either value is missing.
 */
using System;
using System.Globalization;
using System.Linq;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Convert
{
    public class MarkElapsedTimeConverter : OneWayMultiValueConverterBase
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Any(value => value == null || value == System.Windows.DependencyProperty.UnsetValue))
            {
                return "00:00/00:00";
            }

            long elapsedTime = long.Parse(values[0].ToString());

            long totalTime = long.Parse(values[1].ToString());

            // Example: 95000 and 600000 give 01:35 / 10:00. Minutes do not wrap at an hour, so
            // 3723000 shows as 62:03.
            return string.Format("{0:00}:{1:00} / {2:00}:{3:00}", elapsedTime / 1000 / 60, (elapsedTime / 1000) % 60, totalTime / 1000 / 60, (totalTime / 1000) % 60);
        }
    }
}
