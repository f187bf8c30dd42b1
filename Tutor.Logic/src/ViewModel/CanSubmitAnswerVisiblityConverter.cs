/*
 * Decides whether the submit-answer control shows, from three bound values read in order: option
 * checked, answers checked, and answer already present.
 */
using System;
using System.Linq;
using Tutor.Foundation.Convert;
using Tutor.Foundation.Json;

namespace Tutor.Logic.ViewModel
{
    public class CanSubmitAnswerVisiblityConverter : OneWayMultiValueConverterBase
    {
        //输入：三个参数：isCheckedOption,isCheckedAnswers,haveAnswer
        public override object Convert(object[] values, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Any null or unset binding value hides the control. Otherwise each value is parsed
            // from its text, and the control is visible only when there is no answer yet and the
            // two checks are not both true; for example, true,false,false gives Visible.
            if (values.Any(value => value == null || value == System.Windows.DependencyProperty.UnsetValue))
            {
                return System.Windows.Visibility.Collapsed;
            }
            bool isCheckedOption = bool.Parse(values[0].ToString());
            bool isCheckedAnswer = bool.Parse(values[1].ToString());
            bool haveAnswer = bool.Parse(values[2].ToString());
            if (haveAnswer)
            {
                return System.Windows.Visibility.Collapsed;
            }
            if (isCheckedOption && isCheckedAnswer)
            {
                return System.Windows.Visibility.Collapsed;
            }
            return System.Windows.Visibility.Visible;
        }
    }
}
