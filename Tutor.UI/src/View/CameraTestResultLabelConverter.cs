/*
 * Turns a camera test result into a status label, giving the failure message for null or -1 and
 * the success message otherwise.
 */
using System;
using System.Globalization;
using Tutor.Foundation.Convert;

namespace Tutor.UI.View
{
    public  class CameraTestResultLabelConverter : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return "启动失败，请检查驱动程序是否正常，或在别的应用程序占用此设备";
            }
           
            // A value whose text is not an integer makes int.Parse throw FormatException.
            if (int.Parse(value.ToString()) == -1)
            {
                return "启动失败，请检查驱动程序是否正常，或在别的应用程序占用此设备";
            }
            return "视频组件启动成功";
        }
    }
}
