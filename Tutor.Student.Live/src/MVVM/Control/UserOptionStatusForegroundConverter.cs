/*
 * Colors an option by its status: Right gets the right-answer brush, and every other OptionStatus
 * value gets the wrong-answer brush.
 */
using System;
using System.Globalization;
using System.Windows.Media;
using Tutor.Foundation.Convert;
using Tutor.Foundation.Json;

namespace Tutor.Student.MVVM.Control
{
    public class UserOptionStatusForegroundConverter : OneWayValueConverterBase
    {
        private static readonly SolidColorBrush RightAnswerBrush = new SolidColorBrush(Color.FromRgb(40, 196, 146));
        private static readonly SolidColorBrush WrongAnswerBrush = new SolidColorBrush(Color.FromRgb(245, 72, 104));

        /// <summary>
        /// Freezing makes both static brushes read-only, so a single instance of each can be shared
        /// across all bindings and threads.
        /// </summary>
        static UserOptionStatusForegroundConverter()
        {
            RightAnswerBrush.Freeze();
            WrongAnswerBrush.Freeze();
        }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((OptionStatus)value != OptionStatus.Right)
            {
                return WrongAnswerBrush;
            }

            return RightAnswerBrush;
        }
    }
}
