/*
 * Colors a system chat message by its integer type: type 20 gets the welcome brush, while every
 * other type and a null value get the system brush.
 */
using System;
using System.Globalization;
using System.Windows.Media;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Convert
{
    public class SystemMessageForegroundConverter : OneWayValueConverterBase
    {
        private static readonly SolidColorBrush SystemMessageForeground = new SolidColorBrush(Color.FromRgb(0x99, 0x99, 0x99));

        private static readonly SolidColorBrush WelcomeMessageForeground = new SolidColorBrush(Color.FromRgb(0xff, 0x74, 0x00));

        /// <summary>
        /// Freezing makes the shared static brushes read-only, so they can be reused across
        /// elements and threads.
        /// </summary>
        static SystemMessageForegroundConverter()
        {
            SystemMessageForeground.Freeze();
            WelcomeMessageForeground.Freeze();
        }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return SystemMessageForeground;
            }

            var type = int.Parse(value.ToString());
            return type != 20 ? SystemMessageForeground : WelcomeMessageForeground;
        }
    }
}
