/*
 * Fetches a content item from cloud storage with an HTTP GET and hands the decoded result to a
 * callback. The request runs asynchronously. A continuation then either deserialises the body
 * through BizHolder<T> and calls completedHandler, or logs and calls errorHandler.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.Util;
using Tutor.Foundation.Util.Extension;
using Tutor.Logic.URL;

namespace Tutor.Logic.Biz
{
    public class BizDownloader
    {
        /// <summary>
        /// keyFactory is called once, right away, before any request is made.
        /// </summary>
        public static Task DownloadBiz<T>(BizType bizType, Func<string> keyFactory, bool useCdn,
            Action<T> completedHandler, Action errorHandler) =>
                 DownloadBiz(bizType, keyFactory(), useCdn, completedHandler, errorHandler);

        public static Task DownloadBiz<T>(BizType bizType, string bizKey, bool useCdn,
            Action<T> completedHandler, Action errorHandler)
        {
            Logger.CommonLogger.Info($"Downloading Biz: {bizType} - Key: {bizKey}");
            var getDownloadUrl = UrlFactory.FormatBizOssDownloadUrl(bizType, bizKey, useCdn);

            var requestor = new HttpNoBodyRequestor(HttpMethod.Get,
                new HttpRequestorConfiguration {VerboseLogging = false});
            try
            {
                // The returned task is this request, not the continuation, so it can finish before
                // either handler has run.
                var task = requestor.SendAsync(getDownloadUrl, null, null,
                    HttpCompletionOption.ResponseContentRead);
                task.ContinueWith(t =>
                {
                    if (t.Exception != null)
                    {
                        Logger.CommonLogger.Error(t.Exception, "BizDownloader");
                        errorHandler();
                        return;
                    }
                    BizHolder<T> bizHolder;
                    try
                    {
                        // Reading the body and deserialising share one try, so bad JSON also ends
                        // in errorHandler instead of completedHandler.
                        var data = t.Result.Content.ReadAsByteArrayAsync().Result;
                        bizHolder = new BizHolder<T>(bizType, bizKey, data);
                    }
                    catch (Exception e)
                    {
                        Logger.CommonLogger.Error(e, "BizDownloader");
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
                Logger.CommonLogger.Error(e, "BizDownloader");
                errorHandler();
            }
            // Reached only after a synchronous failure, so callers get null instead of a task, and
            // errorHandler has already run.
            return null;
        }
    }
}
