/*
 * Maps a bound integer to visibility: -1 collapses the element and any other integer shows it.
 * Null, or text that is not an integer, makes parsing throw; the catch swallows it and the element
 * is collapsed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Tutor.UI.View
{
    public class CameraVideoVisivleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (Int32.Parse(value.ToString())==-1)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
            catch
            {
            }

            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
