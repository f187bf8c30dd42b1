/*
 * Picks a progress bar height of 3 for more than four students and 5 otherwise, so 5 students give
 * 3 and 4 students give 5.
 */
using System;
using System.Globalization;
using System.Windows;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Convert
{
    public class TeamReportsProgressBarHeightConverter : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var studentCount = int.Parse(value.ToString());
            return studentCount > 4 ? 3 : 5;
        }
    }
}
