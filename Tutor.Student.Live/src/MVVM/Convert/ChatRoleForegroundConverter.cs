/*
 * Chooses the brush for a chat sender's name. A nickname color from StyleAgent wins when a third
 * and fourth value are bound and it returns a brush. Otherwise the color follows the sender's
 * role, and a student who is the local user gets a separate brush. Missing inputs fall back to the
 * student brush.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Media;
using Tutor.Foundation.Convert;
using Tutor.Foundation.Json;
using Tutor.Logic.Agent;

namespace Tutor.Student.MVVM.Convert
{
    public class ChatRoleForegroundConverter : OneWayMultiValueConverterBase
    {
        private static readonly SolidColorBrush TeacherForeground = new SolidColorBrush(Color.FromRgb(0xf6, 0x35, 0x12));

        private static readonly SolidColorBrush AssistMentorForeground = new SolidColorBrush(Color.FromRgb(0xff, 0x74, 0x00));

        private static readonly SolidColorBrush StudentForeground = new SolidColorBrush(Color.FromRgb(0x99, 0x99, 0x99));

        private static readonly SolidColorBrush SelfForeground = new SolidColorBrush(Color.FromRgb(74, 144, 226));

        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Any(value => value == null || value == System.Windows.DependencyProperty.UnsetValue))
            {
                return StudentForeground;
            }
            // These are direct casts, so values[0] must be a boxed int and values[1] a boxed bool,
            // unlike values[2] and values[3], which are parsed from text.
            var role = (int)values[0];
            var isSelf = (bool)values[1];
            if (values.Length > 3)
            {
                var brush = StyleAgent.GetNickNameColor(Int32.Parse(values[2].ToString()), Int32.Parse(values[3].ToString()));
                if (brush != null)
                {
                    return brush;
                }
            }
            switch ((UserType)role)
            {
                case UserType.Teacher:
                    return TeacherForeground;
                case UserType.AssistantTeacher:
                case UserType.AssistMentor:
                    return AssistMentorForeground;
                case UserType.Student:
                    // Only students get the self brush; a teacher or assistant who is the local
                    // user keeps the role color.
                    return isSelf ? SelfForeground : StudentForeground;
                default:
                    return StudentForeground;
            }
        }
    }
}
