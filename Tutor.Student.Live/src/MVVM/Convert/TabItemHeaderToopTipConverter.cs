/*
 * Builds a tooltip of a team label and a student count from four bound values, and a flag in the
 * first value switches both parts.
 */
using System;
using System.Globalization;
using System.Windows;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Convert
{
    public class TabItemHeaderToopTipConverter : OneWayMultiValueConverterBase
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values[0] == DependencyProperty.UnsetValue) return string.Empty;
            var forBanAll = bool.Parse(values[0].ToString());
            // A true flag uses a fixed label and the fourth value. A false flag uses the second
            // and third values, so false, "A", 8, 30 gives A with 8.
            var teamShortName = forBanAll ? "全部" : values[1].ToString();
            var studentCount = forBanAll ? values[3].ToString() : values[2].ToString();
            return $"{teamShortName} ({studentCount}人)";
        }
    }
}
