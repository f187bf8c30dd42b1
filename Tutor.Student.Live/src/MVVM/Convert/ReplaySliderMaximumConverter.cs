/*
 * Supplies a slider maximum from a duration value, using 1 when the value is null or zero so the
 * maximum never becomes 0; any other parsed value, negatives included, passes through unchanged.
 */
using System;
using System.Globalization;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Convert
{
    public class ReplaySliderMaximumConverter : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double maximum = 1;
            if (value != null)
            {
                double actualValue = double.Parse(value.ToString());
                if (actualValue != 0)
                {
                    maximum = actualValue;
                }
            }

            return maximum;
        }
    }
}
