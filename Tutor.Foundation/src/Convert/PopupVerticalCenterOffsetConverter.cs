/*
 * Computes a vertical centering offset as half the amount by which the first bound height exceeds
 * the second.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace Tutor.Foundation.Convert
{
    public class PopupVerticalCenterOffsetConverter : OneWayMultiValueConverterBase
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any unset input yields NaN instead of being cast; e.g. heights 300 and 100 give an
            // offset of 100.
            if (values.FirstOrDefault(v => v == DependencyProperty.UnsetValue) != null)
            {
                return double.NaN;
            }

            var height = (double)values[0];
            var controlHeight = (double)values[1];

            return (height - controlHeight) / 2;
        }
    }
}
