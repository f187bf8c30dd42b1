/*
 * Evaluates a boolean expression, given as the converter parameter, over one or more bound values
 * and turns the result into a visibility. The single-value and multi-value paths share one lazily
 * created ExpressionConverter and the last expression text. The words and, or, lt and gt are
 * rewritten into operators only when that text changes. Missing input, an empty expression, or a
 * false or non-boolean result all give the not-visible state: Hidden when UseHidden is set,
 * otherwise Collapsed.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Data;
using ExpressionConverter = Kent.Boogaart.Converters.ExpressionConverter;

namespace Tutor.Foundation.Convert
{
    public class BoolExpressionToVisibility : MarkupExtensionProviderBase, IMultiValueConverter, IValueConverter
    {
        /// <summary>
        /// Chooses Hidden over Collapsed for every not-visible result, so the element keeps its
        /// layout space.
        /// </summary>
        public bool UseHidden { set; get; }

        public object Convert(object[] values, System.Type targetType, object parameter, CultureInfo culture)
        {
            var parameterString = parameter as string;
            // An empty or non-string parameter leaves nothing to evaluate, so the element is
            // hidden before any values are read.
            if (string.IsNullOrEmpty(parameter as string))
            {
                return UseHidden ? Visibility.Hidden : Visibility.Collapsed;
            }

            if (_expressionConverter == null)
            {
                _expressionConverter = new ExpressionConverter();
            }

            // The regex is built and the expression reassigned only when the text differs from the
            // last one seen; reusing the same parameter skips both.
            if (parameterString != _currentExpression)
            {
                _currentExpression = parameterString;
                var regex = new Regex(string.Join("|", ExpressionPreprocessMap.Keys), RegexOptions.IgnoreCase);
                // Keys match case-insensitively and are looked up lower-cased, so text reading "A
                // Or B" has its Or replaced by || despite the capital.
                _expressionConverter.Expression = regex.Replace(_currentExpression, (s) => ExpressionPreprocessMap[s.Value.ToLower()]);
            }

            for (var index = 0; index < values.Length; index++)
            {
                // Any null or unset input hides the element without evaluating, since the
                // expression cannot be computed on a missing binding.
                if (values[index] == null || values[index] == DependencyProperty.UnsetValue)
                {
                    return UseHidden ? Visibility.Hidden : Visibility.Collapsed;
                }

                // Visibility inputs are replaced in the values array by booleans, Visible giving
                // true and Hidden or Collapsed giving false, so the expression can combine them
                // with plain flags.
                if (values[index] is Visibility)
                {
                    values[index] = (Visibility)values[index] == Visibility.Visible;
                }
            }

            // The parameter is passed as null because the expression is already set on the
            // converter.
            var result = _expressionConverter.Convert(values, targetType, null, culture);
            // A result that is not a bool counts as false.
            return (result as bool? ?? false) ? Visibility.Visible : UseHidden ? Visibility.Hidden : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Same steps as the multi-value overload applied to a single value; both overloads share
        /// the cached expression text.
        /// </summary>
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            var parameterString = parameter as string;
            if (string.IsNullOrEmpty(parameter as string))
            {
                return UseHidden ? Visibility.Hidden : Visibility.Collapsed;
            }

            if (_expressionConverter == null)
            {
                _expressionConverter = new ExpressionConverter();
            }

            if (parameterString != _currentExpression)
            {
                _currentExpression = parameterString;
                var regex = new Regex(string.Join("|", ExpressionPreprocessMap.Keys), RegexOptions.IgnoreCase);
                _expressionConverter.Expression = regex.Replace(_currentExpression, (s) => ExpressionPreprocessMap[s.Value.ToLower()]);
            }
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                return UseHidden ? Visibility.Hidden : Visibility.Collapsed;
            }

            if (value is Visibility)
            {
                value = (Visibility)value == Visibility.Visible;
            }
            var result = _expressionConverter.Convert(value, targetType, null, culture);
            return (result as bool? ?? false) ? Visibility.Visible : UseHidden ? Visibility.Hidden : Visibility.Collapsed;
        }
        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // Unlike the multi-value path, which throws, a reverse update from the target is
            // ignored by returning DoNothing.
            return System.Windows.Data.Binding.DoNothing;
        }

        /// <summary>
        /// Word operators let expressions in XAML avoid writing &amp; and &lt;, which must be
        /// escaped there; keys are lower case so the lower-cased match finds its replacement.
        /// </summary>
        private static readonly IDictionary<string, string> ExpressionPreprocessMap = new Dictionary<string, string>
            {
                { "and",  "&&" }
                ,{ "or",  "||" }
                ,{ "lt", "<" }
                ,{ "gt", ">" }
            };

        /// <summary>
        /// Last parameter text that was rewritten, compared by value to decide whether to redo the
        /// rewrite.
        /// </summary>
        private string _currentExpression;
        private ExpressionConverter _expressionConverter;
    }
}
