/*
 * Builds the mic queue summary for the video area from the queue count, the user's zero-based
 * index, and the in-mic and applying flags; it is empty when the queue is empty or any value is
 * missing.
 */
using System;
using System.Globalization;
using System.Linq;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Convert
{
    public class VideoMicQueueInfoConverter : OneWayMultiValueConverterBase
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Any(value => value == null || value == System.Windows.DependencyProperty.UnsetValue))
            {
                return string.Empty;
            }

            var micQueueCount = int.Parse(values[0].ToString());
            var index = int.Parse(values[1].ToString());
            var inMic = bool.Parse(values[2].ToString());
            var applyMicStatus = bool.Parse(values[3].ToString());

            if (micQueueCount == 0)
            {
                return string.Empty;
            }

            // Only a user who has applied and is not yet in mic sees a rank, e.g. index 0 of 4
            // shows 1/4; everyone else sees the queue total.
            if (!inMic && applyMicStatus)
            {
                return string.Format("麦序排名：{0}/{1}", index + 1, micQueueCount);
            }
            else
            {
                return string.Format("共{0}人排队",micQueueCount);
            }
        }
    }
}
