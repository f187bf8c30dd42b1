/*
 * Shows an operating-system support notice whose text and button both hinge on one constructor
 * flag: false lets the learner dismiss it and continue, and true ends the application. The window
 * handles the button and records a dismissal in static flags shared by all instances.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Tutor.Logic;

namespace Tutor.Student.MVVM.View
{
    /// <summary>
    /// StopSupportingXPWindow.xaml 的交互逻辑
    /// </summary>
    public partial class StopSupportingXPWindow : Window
    {
        private readonly bool _stopSupportXP;
        public Action IKnowClickHandler { get; set;}
        /// <summary>
        /// Static, so these flags outlive any one window; only the continue path below changes
        /// them.
        /// </summary>
        public static bool MayShow { get; set; }
        public static bool Showing { get; set; }
        public static bool Dismissed { get; set; }

        public StopSupportingXPWindow(bool isStopSupportXP)
        {
            DataContext = new StopSupportingXPViewModel(isStopSupportXP);
            _stopSupportXP = isStopSupportXP;
            InitializeComponent();
        }

        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            if (!_stopSupportXP)
            {
                // Owner must be set before the window is shown, since it is activated here without
                // a null check.
                Owner.Activate();
                Close();
                Dismissed = true;
                Showing = false;
                MayShow = false;
                // Runs after the flags are updated, so the callback sees the dismissed state; a
                // null handler is skipped.
                IKnowClickHandler?.Invoke();
            }
            else
            {
                Application.Current.Shutdown();
            }
        }
    }


    internal class StopSupportingXPViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        internal const string NotificationTextV1 = "为提升用户体验和服务质量，避免因微软公司不再更新 Windows XP 系统而出现的网络安全隐患，猿辅导将于 2019 年 1 月 7 日停止支持 Windows XP 系统。建议升级到 Windows 7 及以上系统，或选择其他设备。";
        internal const string NotificationTextV2 = "你的电脑系统版本过低，请使用 Windows 7 及以上系统。";
        private string _notificationText;

        public StopSupportingXPViewModel(bool isStopSupportXP)
        {
            // True selects the shorter text and false the longer announcement.
            NotificationText = isStopSupportXP ? NotificationTextV2 : NotificationTextV1;
        }

        public string NotificationText
        {
            get => _notificationText;
            set => Set(() => NotificationText, ref _notificationText, value);
        }
    }
}
