/*
 * Chooses the small-room chat input watermark from five positional booleans and returns an empty
 * string if any is missing. The checks run in priority order: assist, personal mute, mute-all,
 * then submitting or answering together, and otherwise the default prompt.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using Tutor.Foundation.Convert;
using Tutor.Foundation.Json;

namespace Tutor.Student.MVVM.Convert
{
    public class SmallChatWatermarkConverter : OneWayMultiValueConverterBase
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Any(value => value == null || value == DependencyProperty.UnsetValue))
            {
                return string.Empty;
            }
            
            // The order is mute, submitting, muteAll, isAssist, isAnswering.
            var mute = bool.Parse(values[0].ToString());
            var submitting = bool.Parse(values[1].ToString());
            var muteAll = bool.Parse(values[2].ToString());
            var isAssist = bool.Parse(values[3].ToString());
            var isAnswering = bool.Parse(values[4].ToString());

            if (isAssist)
            {
                return "管理员无法发言";
            }

            if (mute)
            {
                return "你已被禁言";
            }

            if (muteAll)
            {
                return "全员禁言中";
            }

            // Unlike ChatWatermarkConverter, answering shares the quiz text with submitting
            // instead of having its own message.
            if (submitting || isAnswering)
            {
                return "测验期间不能发言";
            }

            return "输入文字参与讨论";
        }
    }
}
