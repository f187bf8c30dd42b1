/*
 * Scrolls the mentor's persistent-notification list to its newest entry whenever a
 * LargeMentorNotificationPersistentScrollMessage arrives, and stops a ComboBox's selection change
 * from bubbling up.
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
    public partial class MentorStatisticsToolNotifierSettingsControl
    {
        public MentorStatisticsToolNotifierSettingsControl()
        {
            InitializeComponent();
            
            Messenger.Default.Register<LargeMentorNotificationPersistentScrollMessage>(this, message =>
            {
                // The inner ScrollViewer is looked up by template part name each time a message
                // arrives, so the control's template must already be applied.
                var scrollViewer = (ScrollViewer)MentorPersistentNotificationDisplayScrollViewer.Template.FindName("ScrollViewer", MentorPersistentNotificationDisplayScrollViewer);
                scrollViewer.ScrollToBottom();
            });
        }
        private void MentorStatisticsToolNotifierSettingsControl_OnUnloaded(object sender, RoutedEventArgs e)
        {
        }
        private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A first selection, with nothing removed, still bubbles up; only changes that replace
            // an earlier item are stopped.
            if (e.OriginalSource is ComboBox && e.RemovedItems.Count > 0)
            {
                // Marking the event handled stops outer Selector handlers from treating it as
                // their own change.
                e.Handled = true;
            }
        }

    }
}
