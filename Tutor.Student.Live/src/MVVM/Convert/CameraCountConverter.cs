/*
 * Turns a bound resource dictionary and a camera count into display text. When the count parses to
 * zero, it returns the localized camera-unavailable string. Otherwise it returns an empty string.
 */
using System;
using System.Windows.Data;
using System.Windows;
using Tutor.UI.View;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;

namespace Tutor.Student.MVVM.Convert
{
    /// <summary>
    /// 视频绑定转换器
    /// </summary>
    class CameraCountConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                var res = ResourceHelper.FromResourceDictionary(values[0] as ResourceDictionary, "TutorialLivePageString");
                // values[1] goes through ToString and int.Parse, so a null or non-numeric count
                // throws and ends in the catch, as does a values array shorter than two.
                var count = int.Parse(values[1].ToString());
                if (count == 0)
                {
                    return res.GetResource("StudentCameraInavailable").ToString();
                }
            }
            catch (Exception e)
            {
                // Failures are logged as warnings instead of thrown, so the binding falls through
                // to the empty string.
                CommonLogger.Warn(Logger.Formatter4, "CameraCountConverter", e.Message, e.StackTrace, e.InnerException?.Message);
            }
            return string.Empty;
        }


        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // The binding is one-way; any write-back throws.
            throw new NotSupportedException();
        }
    }
}
