/*
 * Maps a boolean to Visible when true, otherwise to Hidden or Collapsed depending on UseHidden.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Tutor.Foundation.Convert
{
    [ValueConversion(typeof(bool), typeof(Visibility))]
    public class BoolToVisiblity : OneWayValueConverterBase
    {
        public bool UseHidden { get; set; }
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is unboxed directly, so it must be a bool; null or another type throws.
            return ((bool) value) ? Visibility.Visible : UseHidden == true ? Visibility.Hidden : Visibility.Collapsed;
        }
    }
}
