/*
 * Shows a network-failure hint whose text is a bindable property with a built-in default. A click
 * on the XAML refresh button is turned into a Refresh event, with this control as the sender.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Tutor.Student.MVVM.Control
{
    /// <summary>
    /// NetworkErrorHintControl.xaml 的交互逻辑
    /// </summary>
    public partial class NetworkErrorHintControl
    {
        public NetworkErrorHintControl()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty HintTextProperty =
            DependencyProperty.Register(
                "HintText",
                typeof(string),
                typeof(NetworkErrorHintControl),
                new PropertyMetadata("网络连接失败，请检查你的网络设置")
            );

        public string HintText
        {
            get { return (string)GetValue(HintTextProperty); }
            set { SetValue(HintTextProperty, value); }
        }

        private void RefreshButton_OnClick(object sender, RoutedEventArgs e)
        {
            RaiseEvent();
        }

        public event RefreshEventHandler Refresh;

        private void RaiseEvent()
        {
            // The null-conditional call skips invocation when no handler is attached, so a click
            // with no subscriber does nothing.
            Refresh?.Invoke(this, EventArgs.Empty);
        }
    }
}
