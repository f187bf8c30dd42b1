/*
 * Maps a boolean-like bound value to the update status label: true gives the new-version text and
 * false the up-to-date text. Null or unparsable input is swallowed and also gives the up-to-date
 * text.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Tutor.UI.View
{
    public class AppVersionLabelConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (Boolean.Parse(value.ToString()))
                {
                    return "发现新版本";
                }
                else
                {
                    return "已是最新版本";
                }
            }
            catch{}

            return "已是最新版本";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
