/*
 * Gives a nickname a maximum width 60 less than its parent's width, with a floor of zero: 200
 * gives 140 and 50 gives 0.
 */
using System;
using System.Globalization;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Control
{
    internal class ItemNicknameMaxWidthConverter : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast throws if the bound value is not a double.
            double parentWidth = (double) value;
            return parentWidth - 60 > 0 ? parentWidth - 60 : 0;
        }
    }
}
