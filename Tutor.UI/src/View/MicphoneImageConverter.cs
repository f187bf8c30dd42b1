/*
 * Chooses the microphone image pack URI from a boolean state, showing the highlight image for true
 * and the normal image for false or null.
 */
using System;
using System.Globalization;
using Tutor.Foundation.Convert;

namespace Tutor.UI.View
{
    public class MicphoneImageConverter : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return "pack://application:,,,/Tutor.UI;component/View/Resource/micphone.normal.png";
            }
            // Parses the value's text, so both a bool true and the string "True" highlight, while
            // any text other than true or false makes bool.Parse throw.
            var result = bool.Parse(value.ToString());
            if (result)
            {
                return "pack://application:,,,/Tutor.UI;component/View/Resource/micphone.highlight.png";
            }
            return "pack://application:,,,/Tutor.UI;component/View/Resource/micphone.normal.png";
        }
    }
}
