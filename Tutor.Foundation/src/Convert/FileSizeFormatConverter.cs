/*
 * Formats a byte count as megabytes with one decimal and an M suffix, never showing less than 0.1.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Tutor.Foundation.Convert
{
    [ValueConversion(typeof(float), typeof(string))]
    public class FileSizeFormatConverter : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var sizeMb = (float.Parse(value.ToString()) / 1024 / 1024);
            // E.g. 52,428 bytes gives about 0.05 and is raised to 0.1, so tiny or empty files
            // never read 0.0M; 1,572,864 bytes gives 1.5M.
            if (sizeMb < 0.1)
            {
                sizeMb = 0.1f;
            }
            return $"{sizeMb:0.0}M";
        }
    }
}
