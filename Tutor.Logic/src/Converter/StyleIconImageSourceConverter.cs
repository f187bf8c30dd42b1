/*
 * Looks up the style icon image for two integer binding values through StyleAgent, returning null
 * while any value is missing.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Windows;
using Tutor.Foundation;
using Tutor.Foundation.Convert;
using Tutor.Logic.Agent;

namespace Tutor.Logic.Converter
{
    public class StyleIconImageSourceConverter : OneWayMultiValueConverterBase
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Any(value => value == null || value == DependencyProperty.UnsetValue))
            {
                return null;
            }

            // Both values must be integer text or int.Parse throws.
            return StyleAgent.GetStyleIconImage(int.Parse(values[0].ToString()), int.Parse(values[1].ToString()));
        }
    }
}
