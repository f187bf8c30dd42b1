/*
 * Maps a boolean flag to the mic-request text when false or the already-requested text when true,
 * and to an empty string when the binding value is null or unset.
 */
using System;
using System.Globalization;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Convert
{
    public class ApplyMicContentNewConverter : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || value == System.Windows.DependencyProperty.UnsetValue)
            {
                return string.Empty;
            }

            if (!bool.Parse(value.ToString()))
            {
                return "要麦";
            }
            else
            {
                return "已要麦";
            }
        }
    }
}
