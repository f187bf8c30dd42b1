/*
 * Chooses a tab header from a ban flag and a team short name.
 */
using System;
using System.Globalization;
using System.Windows;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Convert
{
    public class TabItemHeaderTeamNameConverter : OneWayMultiValueConverterBase
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var ban = bool.Parse(values[0].ToString());
            // An unset name falls back to the fixed discussion-area text.
            var shortName = values[1] == DependencyProperty.UnsetValue ? "讨论区" : values[1].ToString();
            // When the flag is false, the name is shown. When it is true, a fixed label replaces
            // it.
            if (!ban) return shortName;
            return "全部";
        }
    }
}
