/*
 * Chooses a row background from three bound values: a rank, an exam id and a current id. A
 * matching id takes precedence, and otherwise the rows alternate by rank parity.
 */
using Tutor.Foundation.Convert;
using System;
using System.Globalization;
using System.Windows.Media;


namespace Tutor.Student.MVVM.Control
{
    public class RankToBgColorConverter : OneWayMultiValueConverterBase
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            int rank;
            // A rank that fails to parse is left at 0 and falls through to white.
            int.TryParse(values[0]?.ToString(), out rank);
            var examId = values[1]?.ToString();
            var currentId = values[2]?.ToString();

            // Example: examId "7" with currentId "7" gets the highlight (255,224,187) whatever the
            // rank. A null examId never matches.
            if (examId != null && examId.Equals(currentId))
                return new SolidColorBrush(Color.FromRgb(255, 224, 187));
            
            // In C#, -1 % 2 is -1, so negative odd ranks get white rather than the tint.
            if(rank%2 == 1)
                return new SolidColorBrush(Color.FromRgb(255, 251, 248));

            return new SolidColorBrush(Color.FromRgb(255, 255, 255));
        }
    }
}
