/*
 * Builds the quiz progress caption from three bound values: whether the quiz is in progress, the
 * question count and the current question number.
 */
using System;
using System.Globalization;
using System.Windows;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Control
{
    public class LiveQuizOptionTipConverter : OneWayMultiValueConverterBase
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Until all three bindings resolve, only the bare label is shown.
            if (values[0] == DependencyProperty.UnsetValue ||
                values[1] == DependencyProperty.UnsetValue ||
                values[2] == DependencyProperty.UnsetValue)
            {
                return "测验题";
            }
            
            var inProgress = (bool)values[0];
            var count = (int)values[1];
            var index = (int)values[2];
            var prefix = $"测验题(第 {index}/{count} 题)";
            var postfix = $"第 {index}/{count} 题";

            // For example, with the quiz in progress, index 2 and count 5, the result is the
            // labelled "测验题(第 2/5 题)". When it is not in progress, the result is just "第 2/5 题".
            return !inProgress ? postfix : prefix;
        }
    }
}
