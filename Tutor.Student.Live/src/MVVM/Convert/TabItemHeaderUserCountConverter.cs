/*
 * Picks one of two counts by a flag and appends a unit character. True selects the third value and
 * false the second, so false, 6, 40 gives 6.
 */
using System;
using System.Globalization;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Convert
{
    public class TabItemHeaderUserCountConverter : OneWayMultiValueConverterBase
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var forBanAll = bool.Parse(values[0].ToString());
            var currentTeamStudentCount = forBanAll ? values[2].ToString() : values[1].ToString();
            return $"{currentTeamStudentCount}人";
        }
    }
}
