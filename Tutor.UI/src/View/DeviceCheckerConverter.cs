/*
 * Turn device-check results into image pack URIs and label text for one-way bindings. The camera
 * converters read the bound value as an integer and treat -1 or null as failure. The microphone
 * and speaker converters read it as a boolean: true picks the _S image, and false or null picks
 * the _N image.
 */
using System;
using System.Globalization;
using Tutor.Foundation.Convert;

namespace Tutor.UI.View
{
    public class CameraTestResultImageConverter : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value == null)
            {
                return "pack://application:,,,/Tutor.UI;component/Image/DeviceChecker_Icon_CameraFail.png";
            }
            // The value goes through ToString and int.Parse, so it may be any object whose text is
            // an integer. Any integer other than -1 counts as success, and text that is not an
            // integer makes int.Parse throw.
            return int.Parse(value.ToString()) == -1 ? "pack://application:,,,/Tutor.UI;component/Image/DeviceChecker_Icon_CameraFail.png" : "pack://application:,,,/Tutor.UI;component/Image/DeviceChecker_Icon_CameraSucess.png";
        }
    }

    public class CameraTestResultLabelConverter : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return "启动失败，请检查驱动程序是否正常，或在别的应用程序占用此设备";
            }
            return int.Parse(value.ToString()) == -1 ? "启动失败，请检查驱动程序是否正常，或在别的应用程序占用此设备" : "视频组件启动成功";
        }
    }

    public class MicphoneImageConverter : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return "pack://application:,,,/Tutor.UI;component/Image/DeviceChecker_Icon_Micphone_N.png";
            }
            // bool.Parse accepts only "True" or "False" text, in any case, so a value with other
            // text throws instead of falling back to the _N image.
            return bool.Parse(value.ToString()) ? "pack://application:,,,/Tutor.UI;component/Image/DeviceChecker_Icon_Micphone_S.png" : "pack://application:,,,/Tutor.UI;component/Image/DeviceChecker_Icon_Micphone_N.png";
        }
    }

    public class SpeakerImageConverter : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return "pack://application:,,,/Tutor.UI;component/Image/DeviceChecker_Icon_Speaker_N.png";
            }
            return bool.Parse(value.ToString()) ? "pack://application:,,,/Tutor.UI;component/Image/DeviceChecker_Icon_Speaker_S.png" : "pack://application:,,,/Tutor.UI;component/Image/DeviceChecker_Icon_Speaker_N.png";
        }
    }
}
