/*
 * Shows an element only for multiple-choice questions by converting a bound QuestionType into
 * Visible or Hidden.
 */
using System;
using Tutor.Foundation.Convert;
using Tutor.Foundation.Json;

namespace Tutor.Logic.ViewModel
{
    public class MultiChoiceVisiblityConverter : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Null hides the element; Hidden, unlike Collapsed, still keeps the element's layout
            // space.
            if (value == null)
            {
                return System.Windows.Visibility.Hidden;
            }

            return (QuestionType)value == QuestionType.MultipleChoice
                ? System.Windows.Visibility.Visible
                : System.Windows.Visibility.Hidden;
        }
    }
}
