/*
 * WPF converter that picks the text brush for a chat message from the sender's role value. Student
 * messages are white (ffffff) and every other role is orange (ff7400). A value that cannot be
 * parsed is logged and shown as a student's.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using Tutor.Foundation.Json;
using static Tutor.Foundation.Util.Logger;

namespace Tutor.Logic.Converter
{
    public class ChatMessageContentForgroundConverter : IValueConverter
    {
        private static readonly SolidColorBrush StudentMessageBrush;
        private static readonly SolidColorBrush PrivilegeMessageBrush;

        static ChatMessageContentForgroundConverter()
        {
            PrivilegeMessageBrush = new SolidColorBrush(Color.FromRgb(255, 116, 0));//ff7400
            StudentMessageBrush = new SolidColorBrush(Color.FromRgb(255, 255, 255));//ffffff
        }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // The value is read through ToString, so an int 3 and a string "3" are handled the
                // same way. A null value or non-numeric text throws, the catch logs it, and the
                // method returns the white brush.
                if (int.Parse(value.ToString()) == (int)UserType.Student)
                {
                    return StudentMessageBrush;
                }
                return PrivilegeMessageBrush;
            }
            catch (Exception e)
            {
                CommonLogger.Warn(Formatter3, e.Message, e.StackTrace, e.InnerException?.Message);
            }
            return StudentMessageBrush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
