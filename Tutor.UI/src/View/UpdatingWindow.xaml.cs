/*
 * Downloads the installer of a version through UpdateDownloadAgent, showing the progress, then
 * checks its signature, starts it and closes the application. A failed download or check is
 * shown in the window; cancelling stops the download. CloseAction runs when the window closes.
 */
using System;
using System.Diagnostics;
using System.Windows;
using Tutor.Foundation.HTTP;
using Tutor.Logic.Update;

namespace Tutor.UI.View
{
    public partial class UpdatingWindow : Window
    {
        private readonly UpdateDownloadAgent _agent;

        public Action CloseAction { get; set; }

        public bool ForceUpdate { get; }

        public UpdatingWindow(string url, string version, bool forceUpdate)
        {
            ForceUpdate = forceUpdate;
            _agent = new UpdateDownloadAgent(url, version)
            {
                DownloadProgressUpdateHandler = (received, total) =>
                    Dispatcher.BeginInvoke(new Action(() =>
                        DownloadProgress.Value = total > 0 ? received * 100.0 / total : 0))
            };
            InitializeComponent();
        }

        private async void OnLoaded(object sender, RoutedEventArgs e)
        {
            var result = await _agent.DownloadAsync();
            if (result.Item1 == DownloadResult.Canceled)
            {
                return;
            }
            if (result.Item1 != DownloadResult.Success || !_agent.VerifySylafenCertificate(result.Item2))
            {
                StatusText.Text = "下载失败，请稍后重试";
                return;
            }
            Process.Start(result.Item2);
            Application.Current.Shutdown();
        }

        private void OnCancel(object sender, RoutedEventArgs e)
        {
            _agent.Cancel();
            Close();
        }

        private void OnClosed(object sender, EventArgs e)
        {
            _agent.Cleanup();
            CloseAction?.Invoke();
        }
    }
}
