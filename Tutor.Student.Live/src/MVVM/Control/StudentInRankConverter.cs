/*
 * Turns a boolean-like binding value into a text brush: orange when the student is in the ranking
 * and grey when the value is false or null.
 */
using System;
using System.Globalization;
using System.Windows.Media;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Control
{
    internal class StudentInRankConverter : OneWayValueConverterBase
    {
        private static readonly SolidColorBrush InRankBrush = new SolidColorBrush(Color.FromRgb(255, 116, 0));
        private static readonly SolidColorBrush OutofRankBrush = new SolidColorBrush(Color.FromRgb(102, 102, 102));

        /// <summary>
        /// Freezing makes the shared static brushes read-only, so every binding on any thread can
        /// use the same two instances.
        /// </summary>
        static StudentInRankConverter()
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
            // bool.Parse accepts "True" or "False" in any case, and any other text throws a
            // FormatException.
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
