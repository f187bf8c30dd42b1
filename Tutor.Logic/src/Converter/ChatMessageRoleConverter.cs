/*
 * Multi-value converter that builds the name prefix shown before a chat message. It expects
 * values[0] to be the role, values[1] the name and values[2] a fallback name. Teacher, admin and
 * assistant roles use format strings taken from application resources, with the name as {0}. Any
 * other role, or a role that cannot be parsed, gets "name: ".
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Tutor.Foundation.Json;
using static Tutor.Foundation.Util.Logger;

namespace Tutor.Logic.Converter
{
    public class ChatMessageRoleConverter : IMultiValueConverter
    {
        private static readonly string RoleTreacher;
        private static readonly string RoleAdmin;
        private static readonly string RoleAssistant;

        /// <summary>
        /// Runs once, on first use of the type. Application.Current must exist and hold the three
        /// keys, because FindResource throws when a key is missing.
        /// </summary>
        static ChatMessageRoleConverter()
        {
            RoleTreacher = Application.Current.FindResource("TeacherRole")?.ToString();
            RoleAdmin = Application.Current.FindResource("AdminRole")?.ToString();
            RoleAssistant = Application.Current.FindResource("AssistantRole")?.ToString();
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // This step sits outside the try, so values must hold at least three non-null items.
            // An empty values[1] falls back to values[2].
            string roleName = values[1].ToString();
            if (string.IsNullOrEmpty(roleName))
            {
                roleName = values[2].ToString();
            }
            try
            {
                int role = 0;
                // A non-numeric role such as "abc" throws here; the catch logs it and the method
                // returns the plain "name: " form, e.g. "Tom: ".
                role = int.Parse(values[0].ToString());
                if (role == (int)UserType.Teacher)
                {
                    return string.Format(RoleTreacher, roleName);
                }
                else if (role == (int)UserType.Admin)
                {
                    return string.Format(RoleAdmin, roleName);
                }
                else if (role == (int)UserType.Assistant)
                {
                    return string.Format(RoleAssistant, roleName);
                }
                return string.Format("{0}: ", roleName);
            }
            catch (Exception e)
            {
                CommonLogger.Warn(Formatter3, e.Message, e.StackTrace, e.InnerException?.Message);
            }
            return string.Format("{0}: ", roleName);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
