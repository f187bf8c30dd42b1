/*
 * Shows an element only for vertical orientation. Horizontal, null or any value that is not an
 * Orientation collapses it, so it takes no layout space.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Convert
{
    public class OrientationToVisibilityConverter : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Orientation && (Orientation)value == Orientation.Vertical)
            {
                return Visibility.Visible;
            }
            return Visibility.Collapsed;
        }
    }
}
