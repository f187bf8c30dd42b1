/*
 * Maps an integer flag to video status text: nonzero gives the loading text and zero the no-camera
 * text. The value must be non-null and parse as an int.
 */
using System;
using System.Globalization;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Convert
{
    public class StudentVideoStatusContentConverter : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int isIn = int.Parse(value.ToString());
            if (isIn != 0)
            {
                return "视频加载中";
            }
            return "未检测到摄像头";
        }
    }
}
