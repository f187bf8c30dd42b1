/*
 * Shows a system message's icon only when values[0] parses as true and values[1] is not type 20;
 * any missing value collapses it.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Windows;
using Tutor.Foundation;
using Tutor.Foundation.Convert;

namespace Tutor.Logic.Converter
{
    public class SystemMessageIconVisibilityConverter : OneWayMultiValueConverterBase
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Any(value => value == null || value == DependencyProperty.UnsetValue))
            {
                return Visibility.Collapsed;
            }
            // bool.Parse accepts only "True" or "False" (case-insensitive) after ToString; other
            // text throws.
            var hasIconString = bool.Parse(values[0].ToString());
            var type = int.Parse(values[1].ToString());
            return !hasIconString || type == 20 ? Visibility.Collapsed : Visibility.Visible;
        }
    }
}
