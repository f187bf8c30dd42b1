/*
 * Keeps an element visible for up to four students and collapses it above four. Null stays
 * visible, so 4 shows and 5 hides.
 */
using System;
using System.Globalization;
using System.Windows;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Convert
{
    public class TabItemHeaderUserCountVisibilityConverter : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return Visibility.Visible;
            var studentCount = int.Parse(value.ToString());
            return  studentCount > 4 ? Visibility.Collapsed: Visibility.Visible;
        }
    }
}
