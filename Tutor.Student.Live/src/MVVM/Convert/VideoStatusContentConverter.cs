/*
 * Picks the status text shown over the teacher video from six or seven booleans, returning an
 * empty string when the video should show normally. The checks run in a fixed priority: hidden,
 * teacher absent (left or not yet joined), an optional seventh flag, a missing audio or video
 * device, then no first frame yet.
 */
using System;
using System.Globalization;
using System.Linq;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Convert
{
    public class VideoStatusContentConverter : OneWayMultiValueConverterBase
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Any(value => value == null || value == System.Windows.DependencyProperty.UnsetValue))
            {
                return string.Empty;
            }

            // These are direct casts, so every value must be a boxed bool.
            var hasAudioDevice = (bool)values[0];
            var hasVideoDevice = (bool)values[1];
            var firstFrameReceived = (bool)values[2];
            var hasUserInRoom = (bool)values[3];
            var isLeftRoom = (bool)values[4];
            var isHide = (bool)values[5];

            if (isHide)
            {
                return "视频已关闭";
            }

            if (!hasUserInRoom)
            {
                if (isLeftRoom)
                {
                    return "老师暂时离开教室";
                }
                return "老师尚未进入教室";
            }
           
            // The seventh value is optional and is read only when it is bound.
            if (values.Length >= 7 && (bool)values[6])
            {
                return "老师未开启视频";
            }

            if (!hasAudioDevice || !hasVideoDevice)
            {
                return "老师未开启视频";
            }

            if (!firstFrameReceived)
            {
                return "视频加载中";
            }

            return string.Empty;
        }
    }
}
