/*
 * Three one-way converters for rank rows. Two of them map a boolean in-rank flag to an orange or
 * grey brush using identical logic. The third shrinks an available width to a nickname maximum
 * width.
 */
using System;
using System.Globalization;
using System.Windows.Media;
using Tutor.Foundation.Convert;


namespace Tutor.Student.MVVM.Control
{
    internal class StudentInRankConverter : OneWayValueConverterBase
    {
        /// <summary>
        /// Both brushes are static, so every conversion returns the same two instances. Freezing
        /// them makes them read-only, so they can be shared across bindings and threads.
        /// </summary>
        private static readonly SolidColorBrush InRankBrush = new SolidColorBrush(Color.FromRgb(0xFF, 0x74, 0x00));
        private static readonly SolidColorBrush OutofRankBrush = new SolidColorBrush(Color.FromRgb(0x66, 0x66, 0x66));

        static StudentInRankConverter()
        {
            InRankBrush.Freeze();
            OutofRankBrush.Freeze();
        }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A missing flag is shown as out of rank.
            if (value == null)
            {
                return OutofRankBrush;
            }

            var inRankString = value.ToString();
            // bool.Parse accepts "True" or "False" in any letter case with surrounding whitespace;
            // any other text throws a FormatException.
            var inRank = bool.Parse(inRankString);
            return inRank ? InRankBrush : OutofRankBrush;
        }
    }

    /// <summary>
    /// Uses its own pair of frozen brushes with the same colours, and the same null and parse
    /// rules, as StudentInRankConverter.
    /// </summary>
    internal class StudentInRankAnswerTimeConverter : OneWayValueConverterBase
    {
        private static readonly SolidColorBrush InRankBrush = new SolidColorBrush(Color.FromRgb(0xFF, 0x74, 0x00));
        private static readonly SolidColorBrush OutofRankBrush = new SolidColorBrush(Color.FromRgb(0x66, 0x66, 0x66));

        static StudentInRankAnswerTimeConverter()
        {
            InRankBrush.Freeze();
            OutofRankBrush.Freeze();
        }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return OutofRankBrush;
            }

            var inRankString = value.ToString();
            var inRank = bool.Parse(inRankString);
            return inRank ? InRankBrush : OutofRankBrush;
        }
    }

    internal class ItemNicknameMaxWidthConverter : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed double, or the cast throws. Example: 200 gives 140, while
            // 50 gives 0 because 60 is reserved and the result never goes negative.
            double width = (double)value;
            return (width - 60) > 0 ? (width - 60) : 0;
        }

    }
}
