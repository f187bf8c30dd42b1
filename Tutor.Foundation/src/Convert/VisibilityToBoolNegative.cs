/*
 * Gives false only when the bound value is Visibility.Visible; Hidden, Collapsed, null and
 * non-Visibility values all give true.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Tutor.Foundation.Convert
{
    [ValueConversion(typeof(Visibility), typeof(bool))]
    public class VisibilityToBoolNegative : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as Visibility?) != Visibility.Visible;
        }
    }
}
