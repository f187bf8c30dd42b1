/*
 * Runs one keynote PDF download as a tiered pool work item, trying each configured resource server
 * in order until a download succeeds or the list is used up. DoWork starts at server 0.
 * DownloadOnePdf then calls itself with the next index after a validation failure, a timeout or
 * any other non-OK, non-cancel result. Every attempt, success, retry and final failure is logged
 * as a real-time event. Cancellation sets a flag and cancels the live downloader. The flag is
 * checked between steps, and a cancelled run ends without calling either handler. The file path
 * comes from GetKeynoteFileName, which the agent also uses for its cache check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Amib.Threading;
using Tutor.Foundation.File.Simple;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.RetryInfo;
using Tutor.Foundation.ThreadManager.Interface;
using Tutor.Foundation.Util;
using Tutor.Logic.RealTimeLog;
using Tutor.Logic.URL;

namespace Tutor.Logic.Pdf
{
    internal class KeynoteDownloadWorkItem : TierWorkItemBase
    {
        private readonly string _resourceId;
        private readonly int _episodeId;
        private readonly Func<string, bool> _validator;
        private FileDownloader _downloader;
        /// <summary>
        /// Set from DoCancel and read by the download loop, so a cancel takes effect at the next
        /// check or through the downloader's own cancellation.
        /// </summary>
        private bool _canceled = false;
        public Action<string, string> CompleteHandler { get; set; }
        public Action<string, string> FailedHandler { get; set; }

        public KeynoteDownloadWorkItem(
            string resourceId,
            int episodeId,
            Tier tier,
            Func<string, bool> validator)
            : base(resourceId)
        {
            _resourceId = resourceId;
            _episodeId = episodeId;
            _validator = validator;
            Tier = tier;
        }

        protected ResourceServerItem[] GetResourceServers()
        {
            return UrlFactory.ResourceServers;
        }

        protected ResourceServerItem GetResourceServer(int retryCount)
        {
            // retryCount doubles as the server index, so attempt N always goes to the Nth
            // configured server.
            return GetResourceServers()[retryCount];
        }

        protected bool CanRetry(int retryCount)
        {
            // True while a server remains after the current one: with 3 servers, counts 0 and 1
            // can retry and count 2 is the last attempt.
            return retryCount + 1 < GetResourceServers().Length;
        }

        /// <summary>
        /// Recursion depth is bounded by the server count, since each retry advances retryCount by
        /// one and CanRetry stops it at the last index.
        /// </summary>
        protected void DownloadOnePdf(string resourceId, int episodeId, Func<string, bool> validator, int retryCount = 0)
        {
            if (_canceled)
            {
                return;
            }
            var fileName = GetKeynoteFileName(episodeId, resourceId);
            // Another work item or an earlier run may already have written the file, in which case
            // the download is skipped and reported as complete.
            if (File.Exists(fileName))
            {
                CompleteDownloadKeynote(fileName, resourceId);
                return;
            }
            // The cancel flag is checked again before each costly step, so a cancel arriving
            // mid-call stops before the network request starts.
            if (_canceled)
            {
                return;
            }
            var server = GetResourceServer(retryCount);
            var url = UrlFactory.FormatPdfResourceUrl(server, episodeId, resourceId);
            // The start event is logged once per resource, not once per server attempt.
            if (retryCount == 0)
            {
                RealTimeLogger.LogEvent("/liveInfo/derived/pdfDownloadStart",
                    new Dictionary<string, string>()
                    {
                        {"resId", resourceId}
                    });
            }
            var startTime = TimeManager.UtcNowMillisecond;
            if (_canceled)
            {
                return;
            }
            // Any downloader from an earlier attempt is disposed before a new one is made for the
            // next server's URL and the same target file.
            _downloader?.Dispose();
            _downloader = new FileDownloader(url, fileName);
            _downloader.FileValidator = validator;
            long len = 0;
            string headerInfo;
            // The timeout grows with each attempt, and the last server gets ten times the base.
            // With 3 servers and base 10, attempts get 10, 20 and 100; with a single server, the
            // only attempt gets 100.
            int timeout = BaseTimeout;
            if (!CanRetry(retryCount))
            {
                timeout = BaseTimeout * 10;
            }
            else if (retryCount > 0)
            {
                timeout = BaseTimeout * (retryCount + 1);
            }
            var result = _downloader.DownloadSync(out len, out headerInfo, timeout);
            if (result == DownloadResult.Ok)
            {
                // Success is logged both per server kind (CDN or origin) and as an overall success
                // before the completion handler runs.
                RealTimeLogger.LogEvent(server.IsCdnServer
                    ? "/liveInfo/derived/pdfCDNValidateSucceed"
                    : "/liveInfo/derived/pdfBackOriginValidateSucceed",
                    new Dictionary<string, string>()
                    {
                            {"resId", resourceId},
                            {"baseUrl", url},
                            {"retry", retryCount.ToString()}

                    });
                RealTimeLogger.LogEvent("/liveInfo/derived/pdfDownloadSucceed",
                    new Dictionary<string, string>()
                    {
                        {"resId", resourceId}
                    });

                Tutor.Foundation.Util.Logger.CommonLogger.Info(
                    $"Keynote Download OK: {resourceId}");
                CompleteDownloadKeynote(fileName, resourceId);
                return;
            }
            else if (result == DownloadResult.ValidateFailed)
            {
                RealTimeLogger.LogEvent(server.IsCdnServer
                    ? "/liveInfo/derived/pdfCDNValidateFailed"
                    : "/liveInfo/derived/pdfBackOriginValidateFailed",
                    new Dictionary<string, string>()
                    {
                            {"resId", resourceId},
                            {"baseUrl", url},
                            {"retry", retryCount.ToString()},
                            {"length", len.ToString()},
                            {"header", headerInfo}
                    });
            }
            else if (result == DownloadResult.Timeout)
            {
                RealTimeLogger.LogEvent(server.IsCdnServer
                    ? "/liveInfo/derived/pdfCDNTimeout"
                    : "/liveInfo/derived/pdfBackOriginTimeout"
                    , new Dictionary<string, string>()
                    {
                            {"resId", resourceId},
                            {"baseUrl", url},
                            {"retry", retryCount.ToString()},
                    });
            }
            else if (result == DownloadResult.Canceled)
            {
                // A cancelled download reports neither success nor failure, and it does not move
                // on to another server.
                return;
            }
            if (CanRetry(retryCount))
            {
                // Only non-CDN servers get a 500 ms pause before the next attempt; CDN failures
                // move on immediately.
                if (!server.IsCdnServer)
                {
                    Thread.Sleep(500);
                }
                RealTimeLogger.LogEvent("/liveInfo/derived/pdfDownloadRetry",
                    new Dictionary<string, string>()
                    {
                            {"resId", resourceId},
                            {"retry", retryCount.ToString()},
                        {"url", url}
                    });
                DownloadOnePdf(resourceId, episodeId, validator, retryCount + 1);
                return;
            }
            RealTimeLogger.LogEvent("/liveInfo/derived/pdfDownloadFailed",
                new Dictionary<string, string>()
                {
                        {"resId", resourceId},
                        {"url", url}
                });
            // Reached only when the last server has failed, so the failure handler fires at most
            // once per run.
            FailToDownloadKeynote(fileName, resourceId);
        }

        /// <summary>
        /// Multiplied per attempt in DownloadOnePdf and passed through unchanged to
        /// FileDownloader.DownloadSync.
        /// </summary>
        private static readonly int BaseTimeout = 10;

        /// <summary>
        /// Get keynote file name
        /// </summary>
        public static string GetKeynoteFileName(int episodeId, string resourceId)
        {
            // The directory is created as a side effect, so even a plain existence check through
            // this path leaves the episode folder behind.
            var episodeDir =
                Path.Combine(
                    FileHelper.GetPdfCacheFolder(),
                    episodeId.ToString());
            FileHelper.CreateDirectory(episodeDir);
            return
                Path.Combine(
                    episodeDir,
                    resourceId);
        }

        protected override void DoWork()
        {
            // A run that was cancelled earlier clears the flag and restores the old downloader, so
            // a requeued item can download again.
            if (_canceled)
            {
                _canceled = false;
                _downloader?.Restore();
            }
            DownloadOnePdf(_resourceId, _episodeId, _validator);
            // The downloader is released after every run, so a later DoCancel finds nothing to
            // cancel and only sets the flag.
            _downloader?.Dispose();
            _downloader = null;
        }

        protected override void DoCancel()
        {
            _canceled = true;
            // The downloader is read without locking, so this cancels whichever attempt is live at
            // that moment, or none.
            _downloader?.Cancel();
        }

        protected void CompleteDownloadKeynote(string fileName, string resourceId)
        {
            CompleteHandler?.Invoke(fileName, resourceId);
        }

        protected void FailToDownloadKeynote(string fileName, string resourceId)
        {
            FailedHandler?.Invoke(fileName, resourceId);
        }
    }
}
