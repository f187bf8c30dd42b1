/*
 * Plays a one-shot toast storyboard whenever ShowToast becomes true, then resets ShowToast to
 * false when the storyboard ends, so that setting it true again starts a new showing. ToastContent
 * only carries the text for the XAML and has no change callback.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Tutor.Student.MVVM.Control
{
    /// <summary>
    /// MicToastControl.xaml 的交互逻辑
    /// </summary>
    public partial class MicToastControl : UserControl
    {
        private static readonly DependencyProperty ShowToastProperty =
            DependencyProperty.Register("ShowToast", typeof(bool), typeof(MicToastControl), new PropertyMetadata(false, OnShowToastChanged));
        public bool ShowToast
        {
            get { return (bool)GetValue(ShowToastProperty); }
            set { SetValue(ShowToastProperty, value); }
        }

        private static readonly DependencyProperty ToastContentProperty =
            DependencyProperty.Register("ToastContent", typeof(string), typeof(MicToastControl));
        public string ToastContent
        {
            get { return (string)GetValue(ToastContentProperty); }
            set { SetValue(ToastContentProperty, value); }
        }

        /// <summary>
        /// Only a change to true starts the animation; the reset to false made in the completion
        /// handler also lands here and does nothing.
        /// </summary>
        private static void OnShowToastChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var toast = (MicToastControl)d;
            if ((bool)e.NewValue)
            {
                toast.ShowAnimation();
            }
        }

        public void ShowAnimation()
        {
            Storyboard storyBoard = this.Resources["ShowToastStoryboard"] as Storyboard;
            Storyboard.SetTarget(storyBoard, this);
            // Declaring the handler before assigning it lets the lambda refer to itself and detach
            // from the shared storyboard resource, so later runs do not fire stale handlers.
            EventHandler onCompleted = null;
            onCompleted = (sender, args) =>
            {
                storyBoard.Completed -= onCompleted;
                ShowToast = false;
                storyBoard = null;
            };
            storyBoard.Completed += onCompleted;
            storyBoard.Begin();
        }
        public MicToastControl()
        {
            InitializeComponent();
        }
    }
}
