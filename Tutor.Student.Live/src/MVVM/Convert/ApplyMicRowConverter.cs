/*
 * Returns 1 when the value parses as true and 0 when it is false or null; ApplyMicRowSpanConverter
 * maps the same flag to 1 or 2.
 */
using System;
using System.Globalization;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Convert
{
    public class ApplyMicRowConverter : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return 0;
            }

            return bool.Parse(value.ToString()) ? 1 : 0;
        }
    }
}
