/*
 * Uses the same rule as the in-rank converter for answer-time entries: a value that parses as true
 * gives orange, and false or null gives grey.
 */
using System;
using System.Globalization;
using System.Windows.Media;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Control
{
    internal class StudentInRankAnswerTimeConverter : OneWayValueConverterBase
    {
        private static readonly SolidColorBrush InRankBrush = new SolidColorBrush(Color.FromRgb(255, 116, 0));
        private static readonly SolidColorBrush OutofRankBrush = new SolidColorBrush(Color.FromRgb(102, 102, 102));

        /// <summary>
        /// Frozen once for the whole type, so the static brushes can be returned to many bindings
        /// and cannot be changed.
        /// </summary>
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
            // The value goes through ToString and bool.Parse, so either a bool or its text works,
            // and other text throws.
            if (!bool.Parse(value.ToString()))
            {
                return OutofRankBrush;
            }
            else
            {
                return InRankBrush;
            }
        }
    }
}
