/*
 * Appends a positive count in parentheses to the label passed as the converter parameter, e.g.
 * Students with 3 gives Students (3).
 */
using System;
using System.Globalization;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Convert
{
    public class UserContentConverter : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter must be non-null; a zero, negative or null count leaves the label
            // unchanged.
            string result = parameter.ToString();

            if (value == null)
            {
                return result;
            }

            int count = int.Parse(value.ToString());
            if (count > 0)
            {
                result = string.Format("{0} ({1})", parameter, count);
            }

            return result;
        }
    }
}
