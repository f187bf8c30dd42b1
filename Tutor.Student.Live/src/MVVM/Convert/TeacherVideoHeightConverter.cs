/*
 * Computes the teacher video height: a fixed 166 for assist users, otherwise three quarters of the
 * bound width, e.g. 320 gives 240.
 */
using System;
using System.Globalization;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Convert
{
    public class TeacherVideoHeightConverter : OneWayMultiValueConverterBase
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var width = double.Parse(values[0].ToString());
            var isAssist = bool.Parse(values[1].ToString());
            return isAssist ? 166 : width*0.75;
        }
    }
}
