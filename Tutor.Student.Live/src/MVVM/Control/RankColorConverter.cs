/*
 * Picks a text brush for a rank: values above 2 get dark grey (51,51,51), and 0, 1, 2 or any lower
 * value get orange (255,116,0).
 */
using Tutor.Foundation.Convert;
using System;
using System.Globalization;
using System.Windows.Media;


namespace Tutor.Student.MVVM.Control
{
    public class RankColorConverter : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Parses the value's text, so a null value or a non-integer value throws instead of
            // picking a colour.
            if (int.Parse(value.ToString()) > 2)
                return new SolidColorBrush(Color.FromRgb(51, 51, 51));
            else
                return new SolidColorBrush(Color.FromRgb(255, 116, 0));
        }
    }
}
