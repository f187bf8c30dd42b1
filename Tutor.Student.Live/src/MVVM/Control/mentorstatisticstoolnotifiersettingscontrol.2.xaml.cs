/*
 * Settings panel that scrolls its persistent notification list to the bottom whenever a scroll
 * message is sent.
 */
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using Tutor.Student.MVVM.SubViewModel;

namespace Tutor.Student.MVVM.Control
{
    /// <summary>
    /// MentorStatisticsToolNotifierSettingsControl.xaml 的交互逻辑
    /// </summary>
    public partial class MentorStatisticsToolNotifierSettingsControl : UserControl
    {
        public MentorStatisticsToolNotifierSettingsControl()
        {
            InitializeComponent();
            // The scroll target is the element named "ScrollViewer" inside the display control's
            // template, found when each message arrives.
            Messenger.Default.Register<LargeMentorNotificationPersistentScrollMessage>(this, message =>
            {
                ((ScrollViewer)MentorPersistentNotificationDisplayScrollViewer.Template.FindName(
                            "ScrollViewer",
                            MentorPersistentNotificationDisplayScrollViewer)).ScrollToBottom();
            });
        }

        private void MentorStatisticsToolNotifierSettingsControl_OnUnloaded(object sender, RoutedEventArgs e)
        {
        }

        private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A ComboBox change that replaced an earlier selection is marked handled so it stops
            // bubbling to ancestors; a first selection with no removed items still bubbles.
            if (e.OriginalSource is ComboBox && e.RemovedItems.Count > 0)
            {
                e.Handled = true;
            }
        }
    }
}
