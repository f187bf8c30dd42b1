/*
 * Chooses between two popup offsets by the system setting SystemParameters.MenuDropAlignment. When
 * it is true, which the code treats as left-handed, values[0] is used; otherwise values[1] is
 * used.
 */
using System;
using System.Linq;
using Tutor.Foundation.Convert;
using System.Windows;

namespace Tutor.UI.Convert
{
    public class HandednessPopupConverter : OneWayMultiValueConverterBase
    {
        public override object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any null input returns the int 0, not a double, before parsing is tried.
            if (values.Any(value => value == null))
            {
                return 0;
            }
            bool isLeftHanded = SystemParameters.MenuDropAlignment;

            double leftValue = double.Parse(values[0].ToString());
            double rightValue = double.Parse(values[1].ToString());

            return isLeftHanded ? leftValue : rightValue;
        }
    }
}
