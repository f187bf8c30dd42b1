/*
 * Converts a width and an item count into the width of each chat column, never below 218.
 */
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Control
{
    public class ChatAreaWidthConverter : OneWayMultiValueConverterBase
    {
        public override object Convert(
            object[] values,
            System.Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            var width = (double) values[0];
            var count = (int) values[1];

            // Subtracts a 30 margin, splits the rest per item and takes 12 off each; e.g. width
            // 950 with count 4 gives 920/4-12 = 218.
            return System.Math.Max(218, ((width - 30) / count) - 12);
        }
    }
}
