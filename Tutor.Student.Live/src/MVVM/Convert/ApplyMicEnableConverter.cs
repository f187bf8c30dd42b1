/*
 * Decides from six positional binding values whether the apply-mic control is enabled; any null or
 * unset value disables it.
 */
using System;
using System.Globalization;
using System.Linq;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Convert
{
    public class ApplyMicEnableConverter : OneWayMultiValueConverterBase
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Any(value => value == null || value == System.Windows.DependencyProperty.UnsetValue))
            {
                return false;
            }

            // The order is fixed: stop flags, seat id, queue count, in-mic flag, assist flag.
            var stopOpen = bool.Parse(values[0].ToString());
            var stopClose = bool.Parse(values[1].ToString());
            var seatId = int.Parse(values[2].ToString());
            var micQueueCount = int.Parse(values[3].ToString());
            var inMic = bool.Parse(values[4].ToString());
            var isAssist = bool.Parse(values[5].ToString());

            if (isAssist)
            {
                return false;
            }

            // Example: inMic true with seatId 3 and micQueueCount 3 returns false whatever the
            // stop flags are; otherwise either stop flag disables the control.
            if (inMic && seatId == micQueueCount)
            {
                return false;
            }

            return !(stopOpen || stopClose);
        }
    }
}
