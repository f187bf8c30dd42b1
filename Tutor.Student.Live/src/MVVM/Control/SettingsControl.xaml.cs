/*
 * Hosts the settings panel's help centre page, feedback tab and about tab, and serves as both the
 * loading service and the toast service for its own view model. Loading queues device
 * initialization on the engine loop and hooks the hosting window's message procedure so
 * device-change messages refresh the device checker. Unloading queues view-model cleanup and
 * removes the hook. The update button opens a modal updating window, and cancelling a forced
 * update closes the application.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Tutor.Foundation.NativeApi;
using Tutor.Foundation.Service;
using Tutor.Foundation.Thread;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.URL;
using Tutor.Logic.ViewModel;
using Tutor.Student.MVVM.Control;
using Tutor.UI.Control;
using Tutor.UI.View;

namespace Tutor.Student.MVVM.Control
{
    /// <summary>
    /// SettingsControl.xaml 的交互逻辑
    /// </summary>
    public sealed partial class SettingsControl : UserControl, ILoadingService, IToastService
    {
        /// <summary>
        /// Captured in Loaded, once the control is in a window. If there is no HWND presentation
        /// source it stays null and the hook calls are skipped.
        /// </summary>
        private HwndSource Source { get; set; }
        
        private SettingsControlViewModel Context { get; set; }

        public SettingsControl()
        {
            InitializeComponent();
            // The control is passed for both service arguments, so the view model's loading and
            // toast calls end up in this control's containers.
            DataContext = Context = new SettingsControlViewModel(this, this);
            HelpCenterWebView.Load(UrlFactory.FormatHelpCenterUrl());
        }

        private void SettingsControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Device initialization is queued on the engine loop rather than run inside the Loaded
            // handler.
            EngineLoop.RunInLoop(InitComponent);
            Source = PresentationSource.FromVisual(this) as HwndSource;
            Source?.AddHook(WndProc);
        }

        private void SettingsControl_OnUnloaded(object sender, RoutedEventArgs e)
        {
            EngineLoop.RunInLoop(CleanupComponent);
            // Loaded and Unloaded can each fire more than once in WPF, so the hook is removed here
            // to keep one hook per load.
            Source?.RemoveHook(WndProc);
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            WindowMessage message = (WindowMessage) msg;
            switch (message)
            {
                case WindowMessage.WM_DEVICECHANGE:
                {
                    // The device checker re-reads devices on the engine loop, then the tab index
                    // is copied back on the UI thread, because reading DeviceCheckerTabControl
                    // needs that thread.
                    EngineLoop.RunInLoop(() =>
                    {
                        Context.DeviceChecker.OnDeviceChanged();
                        UIHelper.RunInUIThread(() =>
                        {
                            Context.SelectedTabIndex = DeviceCheckerTabControl.SelectedIndex;
                        });
                    });
                    break;
                }
            }
            // The handled flag is left unset, so other hooks and the default processing still
            // receive every message.
            return IntPtr.Zero;
        }

        private void InitComponent()
        {
            Context.DeviceChecker.InitDevices();
        }

        private void CleanupComponent()
        {
            Context.Cleanup();
        }

        private void UpdateButton_OnClick(object sender, RoutedEventArgs e)
        {
            CommonLogger.Info("Did click update button in setting control");
            // Stays disabled until the updating window's CloseAction runs. ShowDialog blocks until
            // that window closes.
            Context.EnableUpdateButton = false;
            var window = new UpdatingWindow(Context.Settings.DownloadUrl, Context.Settings.UpdateVersion,
                Context.Settings.ForceUpdate)
            {
                Owner = Application.Current.MainWindow,
                CloseAction = () => 
                {
                    Context.EnableUpdateButton = true;
                    // 强制更新下载取消，退出程序
                    if (Context.Settings.ForceUpdate)
                    {
                        Application.Current.Shutdown();
                    }
                }
            };
            window.ShowDialog();
        }

        #region ILoadingService

        /// <summary>
        /// All toast and loading calls are marshalled to the UI thread, so the view model can call
        /// them from background continuations.
        /// </summary>
        public void ShowToast(string message, bool autoHide = true)
        {
            UIHelper.RunInUIThread(() =>
            { 
                TutorToastMessage.Show(ToastContainer, message, autoHide);
            });
        }

        public void HideToast()
        {
            UIHelper.RunInUIThread(() =>
            {
                TutorToastMessage.Hide(ToastContainer);
            });
        }

        public void ShowLoading()
        {
            UIHelper.RunInUIThread(() =>
            {
                // The loading overlay covers only the feedback tab's grid, while toasts go into
                // ToastContainer, which spans all the tabs.
                TutorLoading.Show(FeedbackLoadingContainer, TutorLoadingStyle.White);
            });
        }

        public void HideLoading()
        {
            UIHelper.RunInUIThread(() =>
            {
                TutorLoading.Hide(FeedbackLoadingContainer);
            });
        }

        #endregion

        private void DeviceCheckerTabControl_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles up from nested selectors too, so the update agent starts on
            // any selection change while the about tab is selected. A null AboutUsTab counts as
            // not selected.
            if (AboutUsTab?.IsSelected ?? false)
            {
                Context.UpdateCheckAgent?.StartAgent();
            }
        }
    }
}
