/*
 * Picks the statistic cell margin by student count. Above four it is 20, 25, 20, 30 (left, top,
 * right, bottom); otherwise it is 25, 0, 25, 35.
 */
using System;
using System.Globalization;
using System.Windows;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Convert
{
    public class TeamReportsStatisticCellMarginConverter : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var studentCount = int.Parse(value.ToString());
            return studentCount > 4 ? new Thickness(20, 25, 20, 30) : new Thickness(25, 0, 25, 35);
        }
    }
}
