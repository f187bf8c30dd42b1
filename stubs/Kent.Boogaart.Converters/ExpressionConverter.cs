// Stand-in for Kent.Boogaart.Converters (outside code no registry serves): only the members this project calls.
using System;
using System.Globalization;
using System.Windows.Data;

namespace Kent.Boogaart.Converters
{
    /// <summary>
    /// Evaluates Expression over the bound values, written {0}, {1}, ... (a single value is {0}).
    /// Supported: true, false, null, numbers, 'text' or "text", parentheses, !, unary -,
    /// &lt; &gt; &lt;= &gt;= == != &amp;&amp; ||.
    /// </summary>
    public class ExpressionConverter : IValueConverter, IMultiValueConverter
    {
        public string Expression { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new Evaluator(Expression, new[] { value }).Run();
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return new Evaluator(Expression, values).Run();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private sealed class Evaluator
        {
            private readonly string _text;
            private readonly object[] _values;
            private int _pos;

            public Evaluator(string text, object[] values)
            {
                _text = text ?? throw new InvalidOperationException("No Expression set.");
                _values = values ?? new object[0];
            }

            /// <summary>
            /// Kent.Boogaart's expression language supports arithmetic and the ?: conditional; in
            /// this stub either one throws FormatException instead of being evaluated.
            /// </summary>
            public object Run()
            {
                var result = Or();
                SkipSpaces();
                if (_pos != _text.Length)
                {
                    throw Error("unexpected text");
                }
                return result;
            }

            private object Or()
            {
                var left = And();
                while (Accept("||"))
                {
                    var right = And();
                    left = ToBool(left) || ToBool(right);
                }
                return left;
            }

            private object And()
            {
                var left = Equality();
                while (Accept("&&"))
                {
                    var right = Equality();
                    left = ToBool(left) && ToBool(right);
                }
                return left;
            }

            private object Equality()
            {
                var left = Relational();
                while (true)
                {
                    if (Accept("=="))
                    {
                        left = AreEqual(left, Relational());
                    }
                    else if (Accept("!="))
                    {
                        left = !AreEqual(left, Relational());
                    }
                    else
                    {
                        return left;
                    }
                }
            }

            private object Relational()
            {
                var left = Unary();
                while (true)
                {
                    if (Accept("<="))
                    {
                        left = Compare(left, Unary()) <= 0;
                    }
                    else if (Accept(">="))
                    {
                        left = Compare(left, Unary()) >= 0;
                    }
                    else if (Accept("<"))
                    {
                        left = Compare(left, Unary()) < 0;
                    }
                    else if (Accept(">"))
                    {
                        left = Compare(left, Unary()) > 0;
                    }
                    else
                    {
                        return left;
                    }
                }
            }

            private object Unary()
            {
                if (Accept("!"))
                {
                    return !ToBool(Unary());
                }
                if (Accept("-"))
                {
                    return -ToDouble(Unary());
                }
                return Primary();
            }

            private object Primary()
            {
                SkipSpaces();
                if (_pos >= _text.Length)
                {
                    throw Error("operand expected");
                }
                var c = _text[_pos];
                if (Accept("("))
                {
                    var inner = Or();
                    if (!Accept(")"))
                    {
                        throw Error("')' expected");
                    }
                    return inner;
                }
                if (c == '{')
                {
                    var end = _text.IndexOf('}', _pos);
                    if (end < 0 || !int.TryParse(_text.Substring(_pos + 1, end - _pos - 1).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var index)
                        || index < 0 || index >= _values.Length)
                    {
                        throw Error("bad value reference");
                    }
                    _pos = end + 1;
                    return _values[index];
                }
                if (c == '\'' || c == '"')
                {
                    var end = _text.IndexOf(c, _pos + 1);
                    if (end < 0)
                    {
                        throw Error("unterminated string");
                    }
                    var s = _text.Substring(_pos + 1, end - _pos - 1);
                    _pos = end + 1;
                    return s;
                }
                if (char.IsDigit(c) || c == '.')
                {
                    var start = _pos;
                    while (_pos < _text.Length && (char.IsDigit(_text[_pos]) || _text[_pos] == '.'))
                    {
                        _pos++;
                    }
                    return double.Parse(_text.Substring(start, _pos - start), CultureInfo.InvariantCulture);
                }
                if (char.IsLetter(c))
                {
                    var start = _pos;
                    while (_pos < _text.Length && char.IsLetterOrDigit(_text[_pos]))
                    {
                        _pos++;
                    }
                    switch (_text.Substring(start, _pos - start).ToLowerInvariant())
                    {
                        case "true":
                            return true;
                        case "false":
                            return false;
                        case "null":
                            return null;
                    }
                    _pos = start;
                }
                throw Error("unknown operand");
            }

            private bool Accept(string token)
            {
                SkipSpaces();
                if (string.CompareOrdinal(_text, _pos, token, 0, token.Length) != 0)
                {
                    return false;
                }
                // "<" and ">" must not swallow the first half of "<=" or ">=", nor "!" that of "!=".
                if (token.Length == 1 && _pos + 1 < _text.Length && _text[_pos + 1] == '=' && (token == "<" || token == ">" || token == "!"))
                {
                    return false;
                }
                _pos += token.Length;
                return true;
            }

            private void SkipSpaces()
            {
                while (_pos < _text.Length && char.IsWhiteSpace(_text[_pos]))
                {
                    _pos++;
                }
            }

            private FormatException Error(string what)
            {
                return new FormatException($"Expression \"{_text}\": {what} at position {_pos}.");
            }

            private static bool IsNumber(object value)
            {
                return value is byte || value is sbyte || value is short || value is ushort || value is int || value is uint
                       || value is long || value is ulong || value is float || value is double || value is decimal || value is Enum;
            }

            private static bool ToBool(object value)
            {
                if (value is bool b)
                {
                    return b;
                }
                return value != null && System.Convert.ToBoolean(value, CultureInfo.InvariantCulture);
            }

            private static double ToDouble(object value)
            {
                return System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }

            private static bool AreEqual(object left, object right)
            {
                if (left == null || right == null)
                {
                    return left == null && right == null;
                }
                if (left is string || right is string)
                {
                    return string.Equals(System.Convert.ToString(left, CultureInfo.InvariantCulture), System.Convert.ToString(right, CultureInfo.InvariantCulture), StringComparison.Ordinal);
                }
                if (IsNumber(left) && IsNumber(right))
                {
                    return ToDouble(left) == ToDouble(right);
                }
                return left.Equals(right);
            }

            private static int Compare(object left, object right)
            {
                if (left is string ls && right is string rs)
                {
                    return string.CompareOrdinal(ls, rs);
                }
                return ToDouble(left).CompareTo(ToDouble(right));
            }
        }
    }
}
