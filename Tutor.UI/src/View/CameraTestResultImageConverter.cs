/*
 * Maps a camera test result to the pack URI of a fail or success image for one-way binding, with
 * null and -1 both choosing the fail image.
 */
using System;
using System.Globalization;
using Tutor.Foundation.Convert;

namespace Tutor.UI.View
{
    public  class CameraTestResultImageConverter : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return "pack://application:,,,/Tutor.UI;component/View/Resource/camera.fail.png";
            }
           
            // Any other integer, such as 0 or 3, picks the success image, and text that is not an
            // integer makes int.Parse throw.
            if (int.Parse(value.ToString()) == -1)
            {
                return "pack://application:,,,/Tutor.UI;component/View/Resource/camera.fail.png";
            }
            return "pack://application:,,,/Tutor.UI;component/View/Resource/camera.sucess.png";
        }
    }
}
