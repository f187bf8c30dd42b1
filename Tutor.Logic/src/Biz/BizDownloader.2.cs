/*
 * Fetches a biz payload with an HTTP GET to a URL built from its type, key and CDN flag, then
 * decodes it through BizHolder and reports the outcome through callbacks. On success the decoded
 * content goes to completedHandler. A failed send, a read error or a parse error is logged and
 * then calls errorHandler. The returned task is the send itself, not its continuation, so awaiting
 * it does not wait for either handler to run.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.Util.Extension;
using Tutor.Foundation.Util.Logger;
using Tutor.Logic.URL;

namespace Tutor.Logic.Biz
{
    public class BizDownloader
    {
        public static Task DownloadBiz<T>(BizType bizType, Func<string> keyFactory, bool useCdn, Action<T> completedHandler, Action errorHandler)
        {
            // The key factory runs once, synchronously, before the download starts.
            return DownloadBiz(bizType, keyFactory.Invoke(), useCdn, completedHandler, errorHandler);
        }

        public static Task DownloadBiz<T>(BizType bizType, string bizKey, bool useCdn, Action<T> completedHandler, Action errorHandler)
        {
            CommonLogger.Info($"Downloading Biz: {bizType} - Key: {bizKey}");
            string ossUrl = UrlFactory.FormatBizOssDownloadUrl(bizType, bizKey, useCdn);
            HttpNoBodyRequestor requestor = new HttpNoBodyRequestor(HttpMethod.Get, new HttpRequestorConfiguration { VerboseLogging = false });
            try
            {
                var task = requestor.SendAsync(ossUrl, null, null, HttpCompletionOption.ResponseContentRead);
                task.ContinueWith(t =>
                {
                    // A non-null Exception means the send faulted, so there is no response to
                    // read.
                    if (t.Exception != null)
                    {
                        CommonLogger.Error(t.Exception, "BizDownloader");
                        errorHandler();
                        return;
                    }
                    
                    BizHolder<T> bizHolder;
                    try
                    {
                        // Blocking on Result is acceptable here because this already runs inside
                        // the continuation; read failures and JSON failures from the BizHolder
                        // constructor both land in the catch below.
                        var data = t.Result.Content.ReadAsByteArrayAsync().Result;
                        bizHolder = new BizHolder<T>(bizType, bizKey, data);
                    }
                    catch (Exception e)
                    {
                        CommonLogger.Error(e, "BizDownloader");
                        errorHandler();
                        return;
                    }
                    completedHandler(bizHolder.Content);

                }).IgnoreExceptions();
                task.IgnoreExceptions();
                return task;
            }
            catch (Exception e)
            {
                CommonLogger.Error(e, "BizDownloader");
                errorHandler();
            }
            // Null is returned only when SendAsync throws synchronously, after errorHandler has
            // already run, so callers must allow for a null task.
            return null;
        }

    }
}
