/*
 * Builds a display name from two bound values, a name and an id, handing both to FormatUserName.
 */
using System;
using System.Globalization;
using Tutor.Foundation.Proto.Extension;

namespace Tutor.Foundation.Convert
{
    public class StudentNicknameConverter : OneWayMultiValueConverterBase
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // No values gives empty text; a null name becomes empty, but the id must be present,
            // since values[1] is read without a check.
            if (values.Length == 0)
            {
                return string.Empty;
            }
            var name = string.Empty;
            if (values[0]!=null)
            {
                name = values[0].ToString();
            }
            var id = values[1].ToString();
            return name.FormatUserName(id);
        }
    }
}
