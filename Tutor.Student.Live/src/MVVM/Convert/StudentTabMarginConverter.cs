/*
 * Gives a top margin of 11 when the bound flag is true and no margin otherwise. The value is cast
 * directly, so it must be a boxed bool.
 */
using System;
using System.Globalization;
using System.Windows;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Convert
{
    public class StudentTabMarginConverter : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool)value ? new Thickness(0, 11, 0, 0) : new Thickness(0, 0, 0, 0);
        }
    }
}
