/*
 * Picks a button style from a boolean applying flag: true gives the gray text style, false the
 * orange text style, and a null or unset value returns null.
 */
using System;
using System.Globalization;
using System.Windows;
using Tutor.Foundation.Convert;
using Tutor.UI.View;

namespace Tutor.Student.MVVM.Convert
{
    public class ApplyMicStyleConverter : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || value == System.Windows.DependencyProperty.UnsetValue)
            {
                return null;
            }

            var isApplying = bool.Parse(value.ToString());

            // The style dictionary is loaded from the Tutor.UI pack URI on every conversion, and
            // the key is then looked up through ResourceHelper.
            var resourceHelper = ResourceHelper.FromResourceDictionary(new ResourceDictionary { Source = new Uri("pack://application:,,,/Tutor.UI;component/Style/ButtonStyle.xaml") }, "ButtonStyle");
            if (isApplying)
            {
                return resourceHelper.GetResource("GrayTextButtonStyle");
            }
            else
            {
                return resourceHelper.GetResource("OrangeTextButtonStyle");
            }
        }
    }
}
