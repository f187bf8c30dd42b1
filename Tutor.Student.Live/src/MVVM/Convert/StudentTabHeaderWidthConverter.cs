/*
 * Splits an available width among one or two tab headers, with the header count chosen by a bound
 * flag.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Convert
{
    public class StudentTabHeaderWidthConverter : OneWayMultiValueConverterBase
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any null or unset input gives zero width.
            if (values.Any(v => v == null || v == DependencyProperty.UnsetValue)) return 0d;

            var width = double.Parse(values[0].ToString());
            var tabCount = (bool) values[1] ? 2 : 1;
            // For example, 400 wide with the flag true gives 400 / 2 * 0.99 = 198, one percent
            // under an even split.
            return (width / tabCount) * 0.99;
        }
    }
}
