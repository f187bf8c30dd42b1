/*
 * Chooses a grey text brush when the bound flag is false or unset, and an orange brush when it is
 * true.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.View
{
    public class TextForegroundConverter : OneWayValueConverterBase
    {
        private const String NormalColor = "#666666";
        private const String HighlightColor = "#FF7400";

        public override object Convert(Object value, Type targetType, Object parameter, global::System.Globalization.CultureInfo culture)
        {
            BrushConverter converter = new BrushConverter();
            // With an unset value, the normal grey is used instead of attempting the bool cast.
            if (value == DependencyProperty.UnsetValue)
            {
                return (SolidColorBrush)converter.ConvertFromString(NormalColor);
            }

            // The value must be a boxed bool.
            if (!(bool)value)
            {
                return (SolidColorBrush)converter.ConvertFromString(NormalColor);
            }
            return (SolidColorBrush)converter.ConvertFromString(HighlightColor);
        }
    }
}
