/*
 * Chooses a right-answer or wrong-answer style from a shared style dictionary, based on a bound
 * string flag and a bound ResourceDictionary.
 */
using System;
using System.Globalization;
using System.Windows;
using Tutor.Foundation.Convert;
using Tutor.UI.View;
using ResourceHelper = Tutor.UI.View.ResourceHelper;

namespace Tutor.Student.MVVM.Control
{
    public class RadioButtonStyleConverter : OneWayMultiValueConverterBase
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values[0] == null ||values[1] ==null || values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue)
            {
                return null;
            }
            var rh = ResourceHelper.FromResourceDictionary(values[1] as ResourceDictionary, "TutorStudentCommonStyle");
            // The comparison is exact and case-sensitive. Only "true" selects TrueAnswerStyle, so
            // "True" or any other string gets FalseAnswerStyle.
            if ((string)values[0] == "true")
            {
                return rh.GetResource("TrueAnswerStyle");
            }
            return rh.GetResource("FalseAnswerStyle");
        }
    }
}
