/*
 * Shows the tab control only for the two assistant roles and collapses it for every other role.
 */
using System;
using System.Globalization;
using System.Windows;
using Tutor.Foundation.Convert;
using Tutor.Foundation.Json;

namespace Tutor.Student.MVVM.Convert
{
    public class RoleToTabControlVisibility : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a boxed UserType falls back to the enum's zero value before the
            // comparison.
            var role = value as UserType? ?? 0;

            if (role == UserType.AssistantTeacher || role == UserType.AssistMentor)
            {
                return Visibility.Visible;
            }
            else
            {
                return Visibility.Collapsed;
            }
        }
    }
}
