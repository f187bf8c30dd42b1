/*
 * Formats an online-student caption from one or two bound counts. When the second count is bound,
 * it is used instead of the first.
 */
using System;
using System.Globalization;
using System.Windows;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Convert
{
    public class EpisodeStudentCountConverter : OneWayMultiValueConverterBase
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // An unset first value gives an empty caption even if a second value is bound.
            if (values[0] == DependencyProperty.UnsetValue) return string.Empty;
            // With exactly two values and a present second count, the class count replaces the
            // first.
            if (values.Length == 2 && values[1] != DependencyProperty.UnsetValue && values[1] != null)
            {
                var teamStudentCount2 = int.Parse(values[1].ToString());
                return $"[本班 {teamStudentCount2} 名学生在线]";
            }
            var teamStudentCount = int.Parse(values[0].ToString());
            // A first count of zero gives an empty caption rather than showing zero.
            if (teamStudentCount != 0) return $"[当前 {teamStudentCount} 人在线]";
            return string.Empty;
        }
    }
}
