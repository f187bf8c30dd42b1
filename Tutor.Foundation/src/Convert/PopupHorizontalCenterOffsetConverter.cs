/*
 * Computes a horizontal centering offset from two bound widths, following the system's menu
 * alignment.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace Tutor.Foundation.Convert
{
    public class PopupHorizontalCenterOffsetConverter : OneWayMultiValueConverterBase
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.FirstOrDefault(v => v == DependencyProperty.UnsetValue) != null)
            {
                return double.NaN;
            }

            var width = (double)values[0];
            var controlWidth = (double)values[1];

            // When SystemParameters.MenuDropAlignment is true, popups align to the right, so the
            // sign flips; e.g. widths 300 and 100 give 100, or -100 when the setting is on.
            return (SystemParameters.MenuDropAlignment) ? (controlWidth - width) / 2 : (width - controlWidth) / 2;
        }
    }
}
