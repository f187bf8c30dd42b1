/*
 * Base of the one-way value converters: subclasses write Convert; converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Tutor.Foundation.Convert
{
    public abstract class OneWayValueConverterBase : MarkupExtensionProviderBase, IValueConverter
    {
        public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
