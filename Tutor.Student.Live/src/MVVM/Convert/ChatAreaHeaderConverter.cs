/*
 * Builds the chat area header from two bound values, a ban flag and a count, and adds the count
 * only when both allow it.
 */
using System;
using System.Globalization;
using System.Windows;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Convert
{
    public class ChatAreaHeaderConverter : OneWayMultiValueConverterBase
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The flag counts as set only when its text parses as true. Null, unset or unparsable
            // text reads as false.
            var isBan = bool.TryParse(values[0]?.ToString(), out var ban) && ban;
            // For example, true and 12 give the label with 12 people. A false flag or a missing
            // count gives the bare label.
            if (values[1] != DependencyProperty.UnsetValue && values[1] != null && isBan)
            {
                var onlineCount = int.Parse(values[1].ToString());
                return $"讨论区( {onlineCount} 人)";
            }
            return "讨论区";
        }
    }
}
