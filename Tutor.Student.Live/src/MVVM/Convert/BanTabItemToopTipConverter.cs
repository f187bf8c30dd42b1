/*
 * Turns a bound count into tooltip text: a fixed label followed by the count in parentheses. A
 * null or unset value shows zero.
 */
using System;
using System.Globalization;
using System.Windows;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Convert
{
    public class BanTabItemToopTipConverter : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || value == DependencyProperty.UnsetValue) return $"禁言 (0人)";
            return $"禁言 ({(int) value}人)";
        }
    }
}
