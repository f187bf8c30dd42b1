/*
 * WPF value converter that yields true only when the bound value's text parses to
 * Visibility.Visible; null yields false, and a caught exception is logged and also yields false.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;

namespace Tutor.Foundation.Convert
{
    public class VisiblityToBool : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var result = false;
            try
            {
                if (value == null) return result;
                var visibility = Visibility.Hidden;
                // The text is parsed, so both a Visibility value and a string such as "Visible" or
                // "0" work.
                Enum.TryParse(value.ToString(), out visibility);

                result = visibility == Visibility.Visible;
            }
            catch (Exception e)
            {
                CommonLogger.Warn(Logger.Formatter3, e.Message, e.StackTrace, e.InnerException?.Message);
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
