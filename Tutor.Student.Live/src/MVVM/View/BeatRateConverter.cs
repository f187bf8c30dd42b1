/*
 * Formats the bound value into a fixed Chinese sentence that reports what percentage of classmates
 * the student beat.
 */
using System;
using System.Windows;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.View
{
    public class BeatRateConverter : OneWayValueConverterBase
    {
        public override object Convert(Object value, Type targetType, Object parameter, global::System.Globalization.CultureInfo culture)
        {
            return String.Format("战胜了{0}%的同班考生", value);
        }
    }
}
