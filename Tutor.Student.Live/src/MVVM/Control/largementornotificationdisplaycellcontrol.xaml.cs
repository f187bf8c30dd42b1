/*
 * Notification cell that turns a left click into one of two view model callbacks, depending on
 * where the click landed.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Tutor.Student.MVVM.SubViewModel;

namespace Tutor.Student.MVVM.Control
{
    /// <summary>
    /// LargeMentorNotificationDisplayCellControl.xaml 的交互逻辑
    /// </summary>
    public partial class LargeMentorNotificationDisplayCellControl : UserControl
    {
        public LargeMentorNotificationDisplayCellControl()
        {
            InitializeComponent();
        }

        private void UIElement_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!(DataContext is LargeMentorNotification vm))
            {
                return;
            }

            // The click position relative to CloseButton lies within 0..ActualWidth and
            // 0..ActualHeight only when it is over the button; that runs the close callback,
            // anywhere else the click callback, and a missing callback does nothing.
            var point = e.GetPosition(CloseButton);
            if (point.X >= 0 && point.Y >= 0 && point.X <= CloseButton.ActualWidth && point.Y <= CloseButton.ActualHeight)
            {
                vm.CloseHandler?.Invoke();
            }
            else
            {
                vm.ClickHandler?.Invoke();
            }
        }
    }
}
