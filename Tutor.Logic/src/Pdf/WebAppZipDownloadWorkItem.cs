/*
 * Downloads a web app's package and configuration archives into the app-box cache and unpacks
 * each beside itself, leaving a marker file once the unpack is complete. An archive whose marker
 * exists is skipped. The CDN resource servers are tried in turn; unpacking holds UnzipLock, so
 * items sharing that lock never unpack at the same time.
 */
using System.IO;
using System.Linq;
using Ionic.Zip;
using Tutor.Foundation.File.Simple;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.Interface;
using Tutor.Foundation.ThreadManager;
using Tutor.Foundation.ThreadManager.Interface;
using Tutor.Foundation.Util.Extension;
using Tutor.Logic.URL;
using static Tutor.Foundation.Util.Logger;

namespace Tutor.Logic.Pdf
{
    public class WebAppZipDownloadWorkItem : TierWorkItemBase<EpisodeResourcePriority>
    {
        private const int Timeout = 60;

        private readonly IAppBoxInfo _appBoxInfo;
        private FileDownloader _downloader;
        private volatile bool _canceled;

        public object UnzipLock { get; set; } = new object();

        public WebAppZipDownloadWorkItem(IAppBoxInfo appBoxInfo, EpisodeResourcePriority tier)
            : base($"WebAppZipDownloadWorkItem{appBoxInfo.AppId}/{appBoxInfo.AppUrl}/{appBoxInfo.AppConfigUrl}")
        {
            _appBoxInfo = appBoxInfo;
            Tier = tier;
        }

        protected override void DoWork()
        {
            _canceled = false;
            if (!string.IsNullOrWhiteSpace(_appBoxInfo.AppUrl))
            {
                DownloadAndUnzip(_appBoxInfo.AppUrl, WebAppUtils.GetAppZipPath(_appBoxInfo));
            }
            if (!string.IsNullOrWhiteSpace(_appBoxInfo.AppConfigUrl))
            {
                DownloadAndUnzip(_appBoxInfo.AppConfigUrl, WebAppUtils.GetAppConfigZipPath(_appBoxInfo));
            }
        }

        protected override void DoCancel()
        {
            _canceled = true;
            _downloader?.Cancel();
        }

        private void DownloadAndUnzip(string path, string zipPath)
        {
            if (System.IO.File.Exists(WebAppUtils.GetUnzipCompleteMarkFileName(zipPath)))
            {
                return;
            }

            FileHelper.CreateDirectory(Path.GetDirectoryName(zipPath));
            foreach (var server in UrlFactory.ResourceServers.Where(x => x.IsCdnServer))
            {
                if (_canceled || System.IO.File.Exists(zipPath))
                {
                    break;
                }
                using (_downloader = new FileDownloader(UrlFactory.FormatAppBoxUrl(server, path), zipPath))
                {
                    _downloader.DownloadAsync(Timeout).GetAwaiter().GetResult();
                }
                _downloader = null;
            }

            if (_canceled || !System.IO.File.Exists(zipPath))
            {
                return;
            }

            lock (UnzipLock)
            {
                try
                {
                    var folder = WebAppUtils.GetUnzipFolder(zipPath);
                    using (var zip = ZipFile.Read(zipPath))
                    {
                        zip.ExtractAll(folder, ExtractExistingFileAction.OverwriteSilently);
                    }
                    System.IO.File.WriteAllText(WebAppUtils.GetUnzipCompleteMarkFileName(zipPath), string.Empty);
                }
                catch (System.Exception e)
                {
                    CommonLogger.Warn(e, "Unzip web app failed: " + zipPath);
                    FileHelper.TryDeleteFile(zipPath);
                }
            }
        }
    }
}
