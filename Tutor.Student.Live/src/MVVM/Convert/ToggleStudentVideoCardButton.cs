/*
 * Computes the bottom margin of the student video card toggle from an offset and a sticky flag.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Convert
{
    public class ToggleStudentVideoCardButton : OneWayMultiValueConverterBase
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Any(value => value == null || value == DependencyProperty.UnsetValue))
            {
                // UnsetValue tells the binding to use its fallback value instead of a margin.
                return DependencyProperty.UnsetValue;
            }

            double offsetBottom = (double)values[0];
            var stickyBottom = (bool)values[1];

            if (stickyBottom)
            {
                return new Thickness(0);
            }
            else
            {
                // Example: offsetBottom 40 gives a bottom margin of 28; the casts above require a
                // boxed double and a boxed bool.
                return new Thickness(0, 0, 0, offsetBottom - 12);
            }
        }
    }
}
