/*
 * Sends one compressed frog body as a POST with a protobuf content type to the frog URL. The
 * outcome is reported through one of two handlers, which FrogHelper sets before it calls
 * PostFrogAsync.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.Util.Extension;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.URL;

namespace Tutor.Logic.Frog
{
    public class FrogPoster
    {
        private HttpHasBodyRequestor _requestor;

        public Action CompleteHandler { get; set; }
        public Action FailureHandler { get; set; }

        /// <summary>
        /// A faulted send or a non-success status code runs FailureHandler; otherwise
        /// CompleteHandler runs. The returned task is the continuation, so it ends only after the
        /// chosen handler returns.
        /// </summary>
        public Task PostFrogAsync(byte[] body)
        {
            _requestor = new HttpHasBodyRequestor(HttpMethod.Post, new HttpRequestorConfiguration { VerboseLogging = false });
            try
            {
                var task = _requestor.SendBytesAsync(
                        UrlFactory.GetFrogUrl(),
                        body,
                        (Func<HttpClientHandler>)null,
                        (IDictionary<string, string>)null,
                        (Action<HttpRequestHeaders>)null,
                        "application/x-protobuf;charset=utf-8");

                var newTask=task.ContinueWith(t =>
                {
                    if (t.Exception != null)
                    {
                        CommonLogger.Error(t.Exception, "FrogHelper");
                        FailureHandler?.Invoke();
                        return;
                    }
                    try
                    {
                        t.Result.EnsureSuccessStatusCode();
                    }
                    catch (Exception e)
                    {
                        CommonLogger.Error(e, "FrogHelper");
                        FailureHandler?.Invoke();
                        return;
                    }
                    CompleteHandler?.Invoke();
                });
                task.IgnoreExceptions();
                return newTask;
            }
            catch (Exception e)
            {
                // An exception thrown while starting the send runs FailureHandler on another task,
                // so the caller is not blocked and goes on posting the other groups.
                CommonLogger.Error(e, "FrogHelper");
                return Task.Run(() => FailureHandler?.Invoke());
            }
        }


    }
}
