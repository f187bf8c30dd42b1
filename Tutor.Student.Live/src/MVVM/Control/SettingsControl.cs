/*
 * Hosts the settings view model and passes itself in as both the loading service and the toast
 * service, so spinners and toasts from the view model's requests appear in this control's
 * containers. On load it queues device initialization through EngineLoop and hooks the hosting
 * window's message procedure to catch device-change messages. On unload it queues cleanup and
 * removes that hook. A device change re-enumerates devices and then copies the tab control's index
 * back into the view model on the UI thread. Selecting the About tab starts the update check
 * agent, whose results fill in the settings that the update button reads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;
using Tutor.Foundation.Thread;
using Tutor.Foundation.Util.Logger;
using Tutor.Logic.ViewModel;
using Tutor.UI.View;

namespace Tutor.Student.MVVM.Control
{
    /// <summary>
    /// SettingsControl.xaml 的交互逻辑
    /// </summary>
    public sealed partial class SettingsControl : ILoadingService, IToastService
    {
        /// <summary>
        /// Kept so that unload removes the hook from the same HwndSource it was added to; it is
        /// null when the control is not hosted in an HwndSource, and the null-conditional calls
        /// then do nothing.
        /// </summary>
        private HwndSource Source { get; set; }

        private SettingsControlViewModel Context { get; set; }

        public SettingsControl()
        {
            InitializeComponent();
            // DataContext and Context are the same instance, and this control serves as both the
            // ILoadingService and the IToastService arguments.
            this.DataContext = Context = new SettingsControlViewModel(this, this);
            this.HelpCenterWebView.Load(Tutor.Logic.URL.UrlFactory.FormatHelpCenterUrl());
        }

        private void SettingsControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            EngineLoop.RunInLoop(InitComponent);
            // PresentationSource.FromVisual is only useful once the visual is connected to a
            // window, which is why the hook is attached here rather than in the constructor.
            Source = PresentationSource.FromVisual(this) as HwndSource;
            Source?.AddHook(WndProc);
        }

        private void SettingsControl_OnUnloaded(object sender, RoutedEventArgs e)
        {
            EngineLoop.RunInLoop(CleanupComponent);
            Source?.RemoveHook(WndProc);
        }

        /// <summary>
        /// Always returns IntPtr.Zero and never sets handled, so every message, device changes
        /// included, still reaches the other hooks and default processing.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            var message = (Foundation.NativeApi.WindowMessage) msg;
            switch (message)
            {
                case Foundation.NativeApi.WindowMessage.WM_DEVICECHANGE:
                    EngineLoop.RunInLoop(() =>
                    {
                        Context.DeviceChecker.OnDeviceChanged();
                        // Reading DeviceCheckerTabControl is UI work, so it is dispatched to the
                        // UI thread after the device refresh finishes in the loop.
                        UIHelper.RunInUIThread(() => { Context.SelectedTabIndex = this.DeviceCheckerTabControl.SelectedIndex; });
                    });
                    break;
            }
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
            // Disabled while the modal window is open and re-enabled only from CloseAction.
            Context.EnableUpdateButton = false;
            new UpdatingWindow(Context.Settings.DownloadUrl, Context.Settings.UpdateVersion, Context.Settings.ForceUpdate)
            {
                Owner = Application.Current.MainWindow,
                CloseAction = () =>
                {
                    Context.EnableUpdateButton = true;
                    if (Context.Settings.ForceUpdate)
                    {
                        // A forced update shuts down the whole application when the updating
                        // window closes, whatever the window's outcome.
                        Application.Current.Shutdown();
                    }
                }
            }.ShowDialog();
        }

        #region ILoadingService

        /// <summary>
        /// Every service method marshals to the UI thread, because view model request callbacks may
        /// call them from other threads.
        /// </summary>
        public void ShowToast(string message, bool autoHide = true)
        {
            UIHelper.RunInUIThread(() =>
            {
                Tutor.UI.Control.TutorToastMessage.Show(ToastContainer, message, autoHide);
            });
        }

        public void HideToast()
        {
            UIHelper.RunInUIThread(() =>
            {
                Tutor.UI.Control.TutorToastMessage.Hide(ToastContainer);
            });
        }

        public void ShowLoading()
        {
            UIHelper.RunInUIThread(() =>
            {
                Tutor.UI.Control.TutorLoading.Show(FeedbackLoadingContainer, Tutor.UI.Control.TutorLoadingStyle.Large);
            });
        }

        public void HideLoading()
        {
            UIHelper.RunInUIThread(() =>
            {
                Tutor.UI.Control.TutorLoading.Hide(FeedbackLoadingContainer);
            });
        }

        #endregion

        private void DeviceCheckerTabControl_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Checks the About tab's own state rather than the event source, so any selection
            // change that reaches this handler while About is selected starts the agent; a null
            // tab or an unselected one does nothing.
            if (AboutUsTab?.IsSelected == true)
            {
                Context.UpdateCheckAgent?.StartAgent();
            }
        }
    }
}
