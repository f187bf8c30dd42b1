/*
 * Downloads one URL into a file. The body is written to a temp file next to the target, checked by
 * the optional FileValidator and then moved into place, so the target never holds a partial or
 * rejected file. A run ends when the timeout (in seconds) passes, when Cancel is called or when the
 * body is complete; Restore clears a cancellation so the downloader can run again.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Tutor.Foundation.File.Simple;
using Tutor.Foundation.json;
using static Tutor.Foundation.Util.Logger;

namespace Tutor.Foundation.HTTP
{
    public class FileDownloader : IDisposable
    {
        /// <summary>
        /// Timeout in seconds, used only by the parameterless Download.
        /// </summary>
        private const int DefaultTimeout = 60;

        /// <summary>
        /// When null, validateResourceItem accepts any temp file.
        /// </summary>
        private readonly KeynoteResourceItem _item;
        /// <summary>
        /// The lock ties _cancellation to _canceled, so a Cancel cannot fall between the check of
        /// _canceled and the creation of a new source; _cancellation is non-null only while a run
        /// is active.
        /// </summary>
        private readonly object _lock = new object();
        private CancellationTokenSource _cancellation;
        /// <summary>
        /// Volatile because it is read after the lock is released and written by Restore without
        /// the lock.
        /// </summary>
        private volatile bool _canceled;

        public FileDownloader(string url, string fileName)
        {
            Url = url;
            FileName = fileName;
        }

        public FileDownloader(string url, string fileName, KeynoteResourceItem item) : this(url, fileName)
        {
            _item = item;
        }

        public string Url { get; }

        public string FileName { get; }

        /// <summary>
        /// The temp file sits beside the target, so the final move stays within the same directory.
        /// </summary>
        private string TempFileName => FileName + ".download";

        /// <summary>
        /// Called with the temp file before it is moved into place; false rejects the download.
        /// </summary>
        public Func<string, bool> FileValidator { get; set; }

        /// <summary>
        /// Bytes received so far and the total announced by the server (-1 when unknown).
        /// </summary>
        public Action<long, long> DownloadProgressChanged { get; set; }

        private long ContentLength { get; set; }

        private string ResponseHeader { get; set; } = string.Empty;

        /// <summary>
        /// Blocks on DownloadAsync; the out values are what that run left behind, so a run that
        /// stops before headers arrive gives 0 and an empty header.
        /// </summary>
        public DownloadResult DownloadSync(out long contentLength, out string responseHeader, int timeout)
        {
            var result = DownloadAsync(timeout).GetAwaiter().GetResult();
            contentLength = ContentLength;
            responseHeader = ResponseHeader;
            return result;
        }

        public async Task<DownloadResult> DownloadAsync(int timeout, string userAgent = null)
        {
            var result = await DownloadToTempAsync(timeout, userAgent).ConfigureAwait(false);
            if (result != DownloadResult.Success)
            {
                return result;
            }

            // A rejection deletes only the temp file, so an existing target is left untouched.
            if (FileValidator != null && !FileValidator(TempFileName))
            {
                FileHelper.TryDeleteFile(TempFileName);
                return DownloadResult.InvalidContent;
            }

            MoveTempFile();
            return DownloadResult.Success;
        }

        /// <summary>
        /// Downloads into the temp file only; validateResourceItem and MoveTempFile finish the job.
        /// </summary>
        public bool Download()
        {
            // Skips FileValidator and leaves the temp file in place on success.
            return DownloadToTempAsync(DefaultTimeout, null).GetAwaiter().GetResult() == DownloadResult.Success;
        }

        public bool validateResourceItem()
        {
            return _item == null || _item.validateKeynoteResource(TempFileName);
        }

        public void MoveTempFile()
        {
            // The old target is deleted first, because File.Move throws when the destination
            // already exists.
            FileHelper.TryDeleteFile(FileName);
            System.IO.File.Move(TempFileName, FileName);
        }

        private async Task<DownloadResult> DownloadToTempAsync(int timeout, string userAgent)
        {
            // Reset before the cancel check, so even an immediate Canceled result leaves 0 and an
            // empty header.
            ContentLength = 0;
            ResponseHeader = string.Empty;
            CancellationToken token;
            lock (_lock)
            {
                if (_canceled)
                {
                    return DownloadResult.Canceled;
                }
                // The source also acts as the timer: with timeout 60, its token fires a minute
                // from here unless the run ends first.
                _cancellation = new CancellationTokenSource(TimeSpan.FromSeconds(timeout));
                token = _cancellation.Token;
            }

            FileHelper.TryDeleteFile(TempFileName);
            try
            {
                // HttpClient's own timeout is turned off, so the token alone limits headers and
                // body together; the handler is disposed with the client.
                using (var client = new HttpClient(CookieManager.GetCookieHandler(), true) { Timeout = System.Threading.Timeout.InfiniteTimeSpan })
                using (var request = new HttpRequestMessage(HttpMethod.Get, Url))
                {
                    if (!string.IsNullOrEmpty(userAgent))
                    {
                        request.Headers.UserAgent.ParseAdd(userAgent);
                    }

                    // ResponseHeadersRead lets the body be streamed rather than buffered, and
                    // disposing the response when the token fires breaks a read that is waiting.
                    using (var response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false))
                    using (token.Register(response.Dispose))
                    {
                        ResponseHeader = response.ToString();
                        var total = response.Content.Headers.ContentLength ?? -1;
                        ContentLength = total;
                        if (!response.IsSuccessStatusCode)
                        {
                            // Returns before the temp file is created, with ContentLength still
                            // set to the announced length.
                            return DownloadResult.Failed;
                        }

                        long received = 0;
                        using (var input = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                        using (var output = System.IO.File.Create(TempFileName))
                        {
                            var buffer = new byte[81920];
                            int read;
                            while ((read = await input.ReadAsync(buffer, 0, buffer.Length, token).ConfigureAwait(false)) > 0)
                            {
                                output.Write(buffer, 0, read);
                                received += read;
                                DownloadProgressChanged?.Invoke(received, total);
                            }
                        }

                        // If the body stopped because the token fired, this throws, so a cut-off
                        // body is not reported as Success.
                        token.ThrowIfCancellationRequested();
                        if (total < 0)
                        {
                            // With no announced length, the received count is used; reads of
                            // 81920, 81920 and 100 bytes give 163940.
                            ContentLength = received;
                        }
                    }
                }
                return DownloadResult.Success;
            }
            catch (Exception e)
            {
                FileHelper.TryDeleteFile(TempFileName);
                // Cancel is checked before the token, so an explicit Cancel reports Canceled; a
                // token that fired without _canceled set, as after the timeout or Dispose, reports
                // TimedOut.
                if (_canceled)
                {
                    return DownloadResult.Canceled;
                }
                if (token.IsCancellationRequested)
                {
                    return DownloadResult.TimedOut;
                }
                CommonLogger.Warn(e, "Download failed: " + Url);
                return DownloadResult.Failed;
            }
            finally
            {
                lock (_lock)
                {
                    // Disposed under the lock, so Cancel never touches a disposed source.
                    _cancellation.Dispose();
                    _cancellation = null;
                }
            }
        }

        public void Cancel()
        {
            lock (_lock)
            {
                _canceled = true;
                // _canceled stays set after the run ends, so every later run returns Canceled at
                // once until Restore.
                _cancellation?.Cancel();
            }
        }

        public void Restore()
        {
            _canceled = false;
        }

        public void Dispose()
        {
            lock (_lock)
            {
                _cancellation?.Cancel();
            }
            FileHelper.TryDeleteFile(TempFileName);
        }
    }
}
