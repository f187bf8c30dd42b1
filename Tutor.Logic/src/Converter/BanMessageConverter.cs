/*
 * Joins a message and an optional tip into one display string; values[0] and values[1] are read as
 * strings, and a non-string value counts as null.
 */
using System;
using Tutor.Foundation.Convert;
using Tutor.Foundation.Json;
using System.Globalization;

namespace Tutor.Logic.Converter
{
    public class BanMessageConverter : OneWayMultiValueConverterBase
    {
        private const string BanMessageFormat = "{0}[{1}]";
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string message = values[0] as string;
            string nameTip = values[1] as string;
            // Example: "hello" and "A1" give "hello[A1]"; a blank or missing tip returns the
            // message alone.
            if (!string.IsNullOrWhiteSpace(nameTip))
            {
                return string.Format(BanMessageFormat, message, nameTip);
            }

            return message;
        }
    }
}
