/*
 * Shows a toast whenever ToastContent changes to non-blank text: the control becomes visible, a
 * storyboard from its resources plays, and on completion the control collapses and clears
 * ToastContent. Clearing puts the property back to empty, so the same message sent again counts as
 * a change and shows once more.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Tutor.Student.MVVM.Control
{
    public partial class ServerNotifyToastControl : UserControl
    {
        private static readonly DependencyProperty ToastContentProperty =
            DependencyProperty.Register("ToastContent", typeof(string), typeof(ServerNotifyToastControl), new PropertyMetadata(string.Empty, OnToastContentChanged));
        public string ToastContent
        {
            get { return (string)GetValue(ToastContentProperty); }
            set { SetValue(ToastContentProperty, value); }
        }

        private static void OnToastContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var toast = (ServerNotifyToastControl)d;
            // Null, empty or whitespace content, including the reset to empty made on completion,
            // leaves the toast untouched.
            if (!string.IsNullOrWhiteSpace(e.NewValue?.ToString()))
            {
                toast.ShowAnimation();
            }
        }

        public void ShowAnimation()
        {
            this.Visibility = Visibility.Visible;
            Storyboard storyBoard = this.Resources["ShowToastStoryboard"] as Storyboard;
            Storyboard.SetTarget(storyBoard, this);
            EventHandler onCompleted = null;
            onCompleted = (sender, args) =>
            {
                storyBoard.Completed -= onCompleted;
                this.Visibility = Visibility.Collapsed;
                ToastContent = string.Empty;
                storyBoard = null;
            };
            storyBoard.Completed += onCompleted;
            storyBoard.Begin();
        }

        public ServerNotifyToastControl()
        {
            InitializeComponent();
        }
    }
}
