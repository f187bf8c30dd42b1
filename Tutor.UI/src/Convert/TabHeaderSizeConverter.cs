/*
 * Gives each tab header an equal share of a width: values[0] is parsed as a number and divided by
 * the item count of the TabControl in values[1].
 */
using System;
using System.Windows.Controls;
using Tutor.Foundation.Convert;

namespace Tutor.UI.Convert
{
    public class TabHeaderSizeConverter : OneWayMultiValueConverterBase
    {
        public override object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                double width = double.Parse(values[0].ToString());
                int count = (values[1] as TabControl).Items.Count;

                // For example, width 400 with 4 tabs gives 99. A parse failure or a values[1] that
                // is not a TabControl is caught and yields 0.0.
                return width / count * 0.99;
            }
            catch (Exception)
            {
            }
            return 0.0;
        }
    }
}
