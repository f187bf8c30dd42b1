/*
 * Returns a span of 2 only when the user is in mic and the queue is empty, and 1 in every other
 * case, including missing values.
 */
using System;
using System.Globalization;
using System.Linq;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Convert
{
    public class SpeakingRowSpanConverter : OneWayMultiValueConverterBase
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Any(value => value == null || value == System.Windows.DependencyProperty.UnsetValue))
            {
                return 1;
            }
            var micQueueCount = int.Parse(values[0].ToString());
            var inMic = bool.Parse(values[1].ToString());

            // Example: inMic true with count 3 gives 1 and with count 0 gives 2; a negative count
            // also falls through to 1.
            if (inMic && micQueueCount > 0)
            {
                return 1;
            }
            else if (inMic && micQueueCount == 0)
            {
                return 2;
            }
            else
            {
                return 1;
            }
        }
    }
}
