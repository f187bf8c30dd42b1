/*
 * Picks a button style from the exam room's status, taking the style from a resource dictionary
 * that is passed in as the second bound value. A live-room style is used while the exam room is
 * open or in progress. A replay-room style is used once it is closed or in any other state. If
 * either value is null or unset, the result is null, so the button keeps its default style.
 */
using Tutor.Foundation.Convert;
using Tutor.Student.MVVM.ViewModel;
using Tutor.UI.View;
using System;
using System.Windows;

namespace Tutor.Student.MVVM.View
{
    public class EnterJamButtonStyleConverter : OneWayMultiValueConverterBase
    {
        public override object Convert(Object[] values, Type targetType, object parameter, global::System.Globalization.CultureInfo culture)
        {
            // 第一个参数代表考试状态
            // 第二个参数代表资源
            if (values[0] == null || values[1] == null
                || values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue)
            {
                return null;
            }
            // The first value must unbox to JamRoomStatus, so a binding of any other type fails
            // here.
            JamRoomStatus status = (JamRoomStatus)values[0];

            // The helper looks up keys within the "TutorStudentCommonStyle" scope of the passed
            // dictionary, not the application's resources.
            ResourceHelper resourceHelper = ResourceHelper.FromResourceDictionary(values[1] as ResourceDictionary, "TutorStudentCommonStyle");

            switch (status)
            {
                case JamRoomStatus.Opened:
                case JamRoomStatus.Start:
                case JamRoomStatus.Continue:
                    return resourceHelper.GetResource("EnterLiveRoomButtonStyle");
                // Closed and any status not listed above both fall through to the replay style.
                case JamRoomStatus.Closed:
                default:
                    return resourceHelper.GetResource("EnterReplayRoomButtonStyle");
            }
        }
    }
}
