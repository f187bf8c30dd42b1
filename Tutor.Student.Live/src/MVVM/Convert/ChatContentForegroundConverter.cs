/*
 * Chooses the foreground brush for chat message text from a role and a color code, both parsed as
 * integers from their text.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Media;
using Tutor.Foundation.Convert;
using Tutor.Logic.Agent;

namespace Tutor.Student.MVVM.Convert
{
    public class ChatContentForegroundConverter : OneWayMultiValueConverterBase
    {
        private static readonly SolidColorBrush DefaultForeground = new SolidColorBrush(Color.FromRgb(0x33, 0x33, 0x33));

        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Any(value => value == null || value == System.Windows.DependencyProperty.UnsetValue))
            {
                return DefaultForeground;
            }

            var role = int.Parse(values[0].ToString());
            var color = int.Parse(values[1].ToString());

            // StyleAgent picks the brush from the pair; when it returns null, or when either input
            // is missing, the shared 0x333333 default is used instead.
            var brush = StyleAgent.GetMessageColor(role, color);
            if (brush != null)
            {
                return brush;
            }

            return DefaultForeground;
        }
    }
}
