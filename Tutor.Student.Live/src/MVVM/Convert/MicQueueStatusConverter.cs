/*
 * Produces the label for a mic-queue slot: the speaking text when the queue count equals the seat
 * id, otherwise the nickname with an optional bracketed group. Any parse or index failure is
 * logged as a warning and yields an empty string.
 */
using System;
using System.Globalization;
using Tutor.Foundation.Convert;
using static Tutor.Foundation.Util.Logger;

namespace Tutor.Student.MVVM.Convert
{
    public class MicQueueStatusConverter : OneWayMultiValueConverterBase
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var nickname = values[0]?.ToString();
                var micQueueCount = int.Parse(values[1].ToString());
                var seatId = int.Parse(values[2].ToString());

                // This check runs before the group lookup, so a speaking slot needs only three
                // values.
                if (micQueueCount == seatId)
                {
                    return "发言中";
                }

                if (values[3] == null || string.IsNullOrWhiteSpace(values[3].ToString()))
                {
                    return nickname;
                }
                else
                {
                    var group = values[3].ToString();
                    return string.Format("[{0}]{1}", group, nickname);
                }
            }
            catch (Exception e)
            {
                CommonLogger.Warn(e, "MicQueueStatusConverter");
            }
            return string.Empty;
        }
    }
}
