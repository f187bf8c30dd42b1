/*
 * Formats a millisecond position as minutes:seconds with two-digit padding, truncating any
 * fraction; null gives 00:00.
 */
using System;
using System.Globalization;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Convert
{
    public class ReplayElapsedTimeConverter : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return "00:00";
            }

            double elapsedTime = double.Parse(value.ToString());

            // Example: 65500 gives 01:05. Minutes do not wrap, so 3600000 gives 60:00.
            return string.Format("{0:D2}:{1:D2}", (int)(elapsedTime / 1000 / 60), (int)((elapsedTime / 1000) % 60));
        }
    }
}
