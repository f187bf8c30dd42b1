/*
 * Sizes the chat message area in a multi-binding from the window width and the column count.
 */
namespace Tutor.Student.MVVM.Control
{
    using Foundation.Convert;
    using System;
    using System.Globalization;

    /// <inheritdoc />
    /// <summary>
    /// When chat area show in double column, it's width should reduce to half
    /// </summary>
    public class ChatAreaWidthConverter : OneWayMultiValueConverterBase
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var windowWidth = (double)values[0];
            // values[1] divides the width left after a 30 margin; for example, 1000 with 2 columns
            // gives 970/2 - 12 = 473, while 400 gives 173, which is raised to 218.
            var showInDoubleColumn = (int)values[1];

            // message area min width is 218
            var result = Math.Max(218.0, (windowWidth - 30) / showInDoubleColumn - 12.0);

            return result;
        }
    }
}
