/*
 * Shows an element when at least one bound value is non-null, checking in order and stopping at
 * the first; all null or no values collapse it.
 */
using System;
using System.Globalization;
using System.Windows;

namespace Tutor.Foundation.Convert
{
    public class ObjectOrToVisiblity : OneWayMultiValueConverterBase
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            foreach (var value in values)
            {
                if (value != null)
                {
                    return Visibility.Visible;
                }
            }
            return Visibility.Collapsed;
        }
    }
}
