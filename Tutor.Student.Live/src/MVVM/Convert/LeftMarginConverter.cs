/*
 * Turns a numeric value into a Thickness with only a left margin. Null gives zero, so "15" becomes
 * a left inset of 15 and no other inset.
 */
using System;
using System.Globalization;
using System.Windows;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Convert
{
    public class LeftMarginConverter : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var left = value != null ? double.Parse(value.ToString()) : 0;
            return new Thickness(left, 0, 0, 0);
        }
    }
}
