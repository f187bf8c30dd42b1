/*
 * Colours leaderboard rows. The multi-value converter highlights the current student's row and
 * stripes the other rows by rank parity. The single-value converter colours the rank text orange
 * for the top ranks and dark grey for the rest.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using Tutor.Foundation.Convert;
using Tutor.Foundation.Util;

namespace Tutor.Student.MVVM.Control
{
    public class RankToBgColorConverter : OneWayMultiValueConverterBase
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The bound values must come in this order: rank, the row's user id, then the current
            // student's user id.
            int rank;
            int.TryParse(values[0]?.ToString(), out rank);
            string userID = values[1]?.ToString();
            string currentstudentUserID = values[2]?.ToString();

            // An exact string match on the ids, so the student's own row gets the highlight
            // whatever its rank.
            if (userID != null && userID.Equals(currentstudentUserID))
            {
                return new SolidColorBrush(Color.FromRgb(255, 224, 187)).TryFreeze();
            }
            else
            {
                // Ranks 1 and 3 get the warm tint and ranks 2 and 4 get white. A negative odd rank
                // such as -3 gives -1, so it falls to white.
                if (rank % 2 == 1)
                {
                    return new SolidColorBrush(Color.FromRgb(255, 251, 248)).TryFreeze();
                }
                else
                {
                    return new SolidColorBrush(Color.FromRgb(255, 255, 255)).TryFreeze();
                }
            }
        }
    }

    public class RankColorConverter : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int rank = int.Parse(value.ToString());
            // Ranks 1 and 2, and also 0 and negative values, are orange. Rank 3 and above are dark
            // grey.
            if (rank > 2)
            {
                return new SolidColorBrush(Color.FromRgb(51, 51, 51)).TryFreeze();
            }
            else
            {
                return new SolidColorBrush(Color.FromRgb(255, 116, 0)).TryFreeze();
            }
        }
    }
}
