/*
 * A hint control with a settable message, defaulting to a network-failure text. Its refresh button
 * raises the Refresh event with the control itself as the argument, so one handler can tell which
 * hint was clicked.
 */
using System;
using System.Windows;


namespace Tutor.Student.MVVM.Control
{
    public partial class NetworkErrorHintControl
    {
        public static readonly DependencyProperty HintTextProperty =
            DependencyProperty.Register("HintText", typeof (string), typeof (NetworkErrorHintControl), new PropertyMetadata("网络连接失败，请检查你的网络设置"));

        public string HintText
        {
            get { return (string)GetValue(HintTextProperty); }
            set { SetValue(HintTextProperty, value); }
        }

        public event Action<NetworkErrorHintControl> Refresh;

        public NetworkErrorHintControl()
        {
            InitializeComponent();
        }

        private void RefreshButton_OnClick(object sender, RoutedEventArgs e)
        {
            // With no subscribers the click does nothing.
            Refresh?.Invoke(this);
        }
    }
}
