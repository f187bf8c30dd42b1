/*
 * Hides a tab control for the observer and TA roles and shows it for every other role.
 */
using System;
using System.Globalization;
using System.Windows;
using Tutor.Foundation.Convert;
using Tutor.Foundation.Json;

namespace Tutor.Student.MVVM.Convert
{
    public class RoleToTabControlVisibilityNegative : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or a non-UserType value becomes default(UserType), which the switch then
            // handles like a real role.
            var role = (value as UserType?) ?? default(UserType);
            switch (role)
            {
                case UserType.Observer:
                case UserType.TA:
                    return Visibility.Collapsed;
            }

            return Visibility.Visible;
        }
    }
}
