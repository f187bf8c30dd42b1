/*
 * Builds a ChatItemCellViewModel for one chat cell from four bound values, in this order: the
 * message item, a style number, a student summary and a replay flag.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using Tutor.Foundation.Chat;
using Tutor.Foundation.Convert;
using Tutor.Foundation.Json;

namespace Tutor.Student.MVVM.Control
{
    public class ChatItemCellViewModelConverter : OneWayMultiValueConverterBase
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns null until every binding has a value. This avoids building a cell from
            // missing or unset inputs.
            if (values.Any(value => value == null || value == DependencyProperty.UnsetValue))
            {
                return null;
            }
            var chatItem = values[0] as ChatMessageItem;
            var style = (int)values[1];
            var info = (StudentSummaryVo)values[2];
            var replay = (bool)values[3];
            return new ChatItemCellViewModel { Item = chatItem, StyleVersion = style, UserInfo = info, IsReplay=replay };
        }
    }
}
