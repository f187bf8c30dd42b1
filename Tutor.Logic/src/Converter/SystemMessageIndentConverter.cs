/*
 * Gives a system message's left indent: 0 for a null value or type 20, and 18 otherwise, so type
 * 20 loses its indent just as it loses its icon in SystemMessageIconVisibilityConverter.
 */
using System;
using System.Globalization;
using Tutor.Foundation.Convert;

namespace Tutor.Logic.Converter
{
    public class SystemMessageIndentConverter : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return 0;
            }

            return int.Parse(value.ToString()) == 20 ? 0 : 18;
        }
    }
}
