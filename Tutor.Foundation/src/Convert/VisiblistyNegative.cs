/*
 * WPF value converter that inverts a Visibility for one-way bindings: the bound value is turned
 * into text and parsed back into a Visibility, Visible becomes Collapsed, and Hidden or Collapsed
 * become Visible.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;

namespace Tutor.Foundation.Convert
{
    public class VisiblistyNegative : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Hidden is returned for a null value and when an exception is caught and logged.
            var result = Visibility.Hidden;
            try
            {
                if (value == null) return result;
                var visibility = Visibility.Collapsed;
                // Parsing the text lets any value whose string names or numbers a Visibility work;
                // the string "1" parses as Hidden and yields Visible.
                Enum.TryParse(value.ToString(), out visibility);

                switch (visibility)
                {
                    case Visibility.Visible:
                        result = Visibility.Collapsed;
                        break;
                    case Visibility.Hidden:
                    case Visibility.Collapsed:
                        result = Visibility.Visible;
                        break;
                    default:
                        break;
                }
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
