/*
 * Reports whether the bound value exists: true for any non-null object, false only for null.
 */
using System;
using System.Globalization;

namespace Tutor.Foundation.Convert
{
    public class NullToBoolean : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null;
        }
    }
}
