/*
 * Turns the mic queue length into a status sentence. Zero gives the no-one-queued text, any other
 * count is inserted into the count text, and a missing value gives an empty string.
 */
using System;
using System.Globalization;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Convert
{
    public class MicQueueCountConverter : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || value == System.Windows.DependencyProperty.UnsetValue)
            {
                return string.Empty;
            }

            var count = int.Parse(value.ToString());

            if (count == 0)
            {
                return "当前无人要麦";
            }
            else
            {
                return string.Format("有{0}位同学正在要麦", count);
            }
        }
    }
}
