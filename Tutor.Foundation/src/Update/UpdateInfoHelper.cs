/* Downloads the installer of a newer version into the install-data cache folder, reports each step to VersionUpdate on the UI thread, and starts the installer. */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Tutor.Foundation.File.Simple;
using Tutor.Foundation.Util;

namespace Tutor.Foundation.Update
{
    public static class UpdateInfoHelper
    {
        /// <summary>
        /// Receives every progress report; callers add their handler and set it to null when done.
        /// </summary>
        public static Action<UpdateStateInfoItem> VersionUpdate;

        /// <summary>
        /// Address of the newer version's installer, set when an update check finds one. While it
        /// is empty DownloadAsync does nothing.
        /// </summary>
        public static string DownloadUrl { get; set; }

        private static string _installerPath;
        private static int _downloading;

        /// <summary>
        /// Starts the download in the background and returns at once; a call while a download
        /// runs is ignored. Reports BeginDownload, then Downloading with the sizes after each
        /// block, then EndDownload once the file is complete.
        /// </summary>
        public static void DownloadAsync()
        {
            var url = DownloadUrl;
            if (string.IsNullOrEmpty(url) || Interlocked.Exchange(ref _downloading, 1) == 1)
            {
                return;
            }
            Task.Run(async () =>
            {
                try
                {
                    _installerPath = await DownloadAsync(url);
                    Report(UpdateStep.EndDownload, 0, 0);
                }
                catch (Exception e)
                {
                    Logger.CommonLogger.Warn(e, "update download failed");
                }
                finally
                {
                    Interlocked.Exchange(ref _downloading, 0);
                }
            });
        }

        /// <summary>
        /// Runs the downloaded installer; without a finished download it does nothing.
        /// </summary>
        public static void Install()
        {
            var path = _installerPath;
            if (string.IsNullOrEmpty(path) || !System.IO.File.Exists(path))
            {
                return;
            }
            Process.Start(path);
        }

        private static async Task<string> DownloadAsync(string url)
        {
            Report(UpdateStep.BeginDownload, 0, 0);
            var folder = FileHelper.GetInstallDataCacheFolder();
            FileHelper.CreateDirectory(folder);
            var path = Path.Combine(folder, Path.GetFileName(new Uri(url).LocalPath));
            using (var client = new HttpClient())
            using (var response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead))
            {
                response.EnsureSuccessStatusCode();
                var total = response.Content.Headers.ContentLength ?? 0;
                using (var input = await response.Content.ReadAsStreamAsync())
                using (var output = System.IO.File.Create(path))
                {
                    var buffer = new byte[81920];
                    long current = 0;
                    int read;
                    while ((read = await input.ReadAsync(buffer, 0, buffer.Length)) > 0)
                    {
                        await output.WriteAsync(buffer, 0, read);
                        current += read;
                        Report(UpdateStep.Downloading, total, current);
                    }
                }
            }
            return path;
        }

        private static void Report(UpdateStep step, long total, long current)
        {
            var item = new UpdateStateInfoItem { UpdateStep = (int)step, TotalSize = total, CurrentSize = current };
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null)
            {
                VersionUpdate?.Invoke(item);
                return;
            }
            dispatcher.BeginInvoke(new Action(() => VersionUpdate?.Invoke(item)));
        }
    }
}
