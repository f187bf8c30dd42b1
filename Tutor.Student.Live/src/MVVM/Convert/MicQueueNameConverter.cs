/*
 * Formats a mic-queue entry name, prefixing the group in brackets when one is set, e.g. group A
 * and nickname nick give [A]nick. A blank group leaves the nickname alone, and missing values give
 * an empty string.
 */
using System;
using System.Globalization;
using System.Linq;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Convert
{
    public class MicQueueNameConverter : OneWayMultiValueConverterBase
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Any(value => value == null || value == System.Windows.DependencyProperty.UnsetValue))
            {
                return string.Empty;
            }

            var nickname = values[0]?.ToString();
            var group = values[1]?.ToString();

            if (string.IsNullOrWhiteSpace(group))
            {
                return nickname;
            }
            else
            {
                return string.Format("[{0}]{1}", group, nickname);
            }
        }
    }
}
