/*
 * Turns a numeric difficulty value into text with one decimal place, and shows nothing while the
 * binding has no value.
 */
using System;
using System.Windows;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.View
{
    public class DifficultyConverter : OneWayValueConverterBase
    {
        public override object Convert(Object value, Type targetType, Object parameter, global::System.Globalization.CultureInfo culture)
        {
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                return string.Empty;
            }
            return System.Convert.ToDouble(value).ToString("F1");
        }
    }
}
