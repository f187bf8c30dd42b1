/*
 * Picks the foreground brush for a chat sender. Any missing binding value gives the grey student
 * brush. With three or more values, a non-null result from StyleAgent.GetNickNameColor for
 * values[1] and values[2] takes priority. Otherwise values[0] is read as a UserType number.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using Tutor.Foundation;
using Tutor.Foundation.Convert;
using Tutor.Foundation.Json;
using Tutor.Logic.Agent;

namespace Tutor.Logic.Converter
{
    public class ChatMessageRoleForgroundConverter : OneWayMultiValueConverterBase
    {
        private static readonly SolidColorBrush TeacherForeground;
        private static readonly SolidColorBrush AssistMentorForeground;
        private static readonly SolidColorBrush StudentForeground;

        /// <summary>
        /// Freezing makes each shared brush immutable, so one static instance can be handed to
        /// every binding and used across threads.
        /// </summary>
        static ChatMessageRoleForgroundConverter()
        {
            TeacherForeground = new SolidColorBrush(Color.FromRgb(0xF6, 0x35, 0x12));
            AssistMentorForeground = new SolidColorBrush(Color.FromRgb(0xFF, 0x74, 0x00));
            StudentForeground = new SolidColorBrush(Color.FromRgb(0xB4, 0xB4, 0xB4));
            TeacherForeground.Freeze();
            AssistMentorForeground.Freeze();
            StudentForeground.Freeze();
        }

        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Covers both null and WPF's UnsetValue, which appears while a bound source is not yet
            // resolved.
            if (values.Any(value => value == null || value == DependencyProperty.UnsetValue))
            {
                return StudentForeground;
            }

            // Two-value bindings skip this lookup and go straight to the role switch.
            if (values.Length > 2)
            {
                var silverColor = StyleAgent.GetNickNameColor(int.Parse(values[1].ToString()),
                    int.Parse(values[2].ToString()));
                if (silverColor != null)
                {
                    return silverColor;
                }
            }

            // values[0] must be integer text or int.Parse throws; both assistant kinds share the
            // orange brush, and unknown numbers fall back to the student brush.
            switch ((UserType) int.Parse(values[0].ToString()))
            {
                case UserType.Teacher:
                {
                    return TeacherForeground;
                }
                case UserType.Assistant:
                case UserType.AssistantTeacher:
                {
                    return AssistMentorForeground;
                }
                case UserType.Student:
                {
                    return StudentForeground;
                }
                default:
                {
                    return StudentForeground;
                }
            }
        }
    }
}
