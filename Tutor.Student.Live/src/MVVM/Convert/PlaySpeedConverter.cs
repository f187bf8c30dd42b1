/*
 * Formats a playback speed with an X suffix, keeping one decimal for exactly 1 and 2 so they read
 * 1.0X and 2.0X.
 */
using System;
using System.Globalization;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Convert
{
    public class PlaySpeedConverter : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return string.Empty;
            }
            var playSpeed = double.Parse(value.ToString());

            if(Math.Abs(playSpeed - 1.0) < 0.001 || Math.Abs(playSpeed - 2.0) < 0.001)
            {
                return string.Format("{0:F1}X", playSpeed);
            }
            else
            {
                // Other speeds use default formatting, e.g. 1.5 gives 1.5X and 0.75 gives 0.75X.
                return string.Format("{0}X", playSpeed);
            }
        }
    }
}
