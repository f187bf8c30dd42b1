/*
 * The header of one student's row in the mentor's online statistics: the nickname and where the
 * student is online (a StudentOnlineStatisticsDataModel is its DataContext). CancelAnimation stops
 * an animation that is still running on it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Tutor.Student.MVVM.Control
{
    public class StudentOnlineStatisticsInfoHeaderCell : UserControl
    {
        public StudentOnlineStatisticsInfoHeaderCell()
        {
            var nickname = new TextBlock();
            nickname.SetBinding(TextBlock.TextProperty, new Binding(nameof(StudentOnlineStatisticsDataModel.Nickname)));
            var status = new TextBlock();
            status.SetBinding(TextBlock.TextProperty, new Binding(nameof(StudentOnlineStatisticsDataModel.OnlineStatus)));
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(nickname);
            panel.Children.Add(status);
            Content = panel;
        }

        public void CancelAnimation()
        {
            BeginAnimation(OpacityProperty, null);
        }
    }
}
