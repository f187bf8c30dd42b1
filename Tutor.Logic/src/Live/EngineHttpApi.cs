/*
 * Performs an HTTP GET or POST on behalf of the engine from an HttpRequest and reports the outcome
 * through InternalCallback together with the Callback pointer. Start reads Content-Type from the
 * request headers and sends the request asynchronously with the shared cookie handler, copying the
 * remaining headers. OnRequestComplete runs as the task's continuation and turns the response into
 * an HttpResponse whose body and header array are allocated through InteropHelper, then passes it
 * to OnSuccess. Failures while starting or completing go to OnFailed with the exception text. A
 * method other than Get or Post sends nothing and fires no callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Tutor.EngineWrapper;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.NativeApi;
using Tutor.Foundation.Util.Extension;
using static Tutor.Foundation.Util.Logger;

namespace Tutor.Logic.Live
{
    /// <summary>
    /// 用于处理引擎层的HTTP请求
    /// </summary>
    public class EngineHttpApi
    {
        private HttpRequest Request { get; }
        private ExecutorInternalCallback InternalCallback { get; }
        private IntPtr Callback { get; }

        public EngineHttpApi(ExecutorInternalCallback internalCallback, HttpRequest request, IntPtr callback)
        {
            Request = request;
            InternalCallback = internalCallback;
            Callback = callback;
        }

        public void Start()
        {
            try
            {
                // Stays empty when the header is absent; with several Content-Type entries the
                // last one wins.
                var contentType = string.Empty;
                foreach (var item in Request.Headers.ToObjectArray().Cast<HttpHeader>())
                {
                    if (item.Name == "Content-Type")
                    {
                        contentType = item.Value;
                    }
                }

                switch (Request.Method)
                {
                    case Tutor.EngineWrapper.HttpMethod.Get:
                        {
                            // Content-Type is kept out of the copied headers; a GET drops it
                            // entirely.
                            var task = new HttpNoBodyRequestor(System.Net.Http.HttpMethod.Get, new HttpRequestorConfiguration() { VerboseLogging = true }).SendAsync(
                                Request.Url, CookieManager.GetCookieHandler, headers =>
                                {
                                    foreach (var item in Request.Headers.ToObjectArray().Cast<HttpHeader>())
                                    {
                                        if (item.Name != "Content-Type")
                                        {
                                            headers.Add(item.Name, item.Value);
                                        }
                                    }
                                });
                            // The continuation runs whether the task succeeded, faulted or was
                            // cancelled, and OnRequestComplete handles every one of these
                            // outcomes.
                            task.ContinueWith(OnRequestComplete).IgnoreExceptions();
                            task.IgnoreExceptions();
                            break;
                        }
                    case Tutor.EngineWrapper.HttpMethod.Post:
                        {
                            // For POST the Content-Type found above is passed separately as the
                            // final argument, which is why the header loop skips it.
                            var task = new HttpHasBodyRequestor(System.Net.Http.HttpMethod.Post, new HttpRequestorConfiguration() { VerboseLogging = true }).SendBytesAsync(
                                Request.Url,
                                Request.Body.ToBytes(),
                                CookieManager.GetCookieHandler,
                                null,
                                headers =>
                                {
                                    foreach (var item in Request.Headers.ToObjectArray().Cast<HttpHeader>())
                                    {
                                        if (item.Name != "Content-Type")
                                        {
                                            headers.Add(item.Name, item.Value);
                                        }
                                    }
                                },
                                contentType);

                            task.ContinueWith(OnRequestComplete).IgnoreExceptions();
                            task.IgnoreExceptions();
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                CommonLogger.Warn(ex, "EngineHttpApi request failed");
                // This catches only synchronous failures, such as building the requestor;
                // asynchronous ones reach OnRequestComplete.
                InternalCallback.OnFailed(ex.ToString(), Callback);
            }
        }

        public void OnRequestComplete(Task<HttpResponseMessage> task)
        {
            // A cancelled task has no Exception, so it gets past this check, and task.Result then
            // throws into the catch below, which still ends in OnFailed.
            if (task.Exception != null)
            {
                InternalCallback.OnFailed(task.Exception?.ToString(), Callback);
                return;
            }
            try
            {
                var response = task.Result;
                var list = new List<HttpHeader>();
                // Only response headers are read; content headers such as Content-Type live in
                // Content.Headers and are not included. Only the first value of each header is
                // kept, so with two Set-Cookie values just the first reaches the engine.
                foreach (var item in task.Result.Headers)
                {
                    list.Add(new HttpHeader() { Name = item.Key, Value = item.Value.FirstOrDefault() });
                }

                // Blocks until the body is read; the response is disposed only after this copy.
                var bytes = task.Result.Content.ReadAsByteArrayAsync().Result;
                var result = new HttpResponse()
                {
                    StatusCode = (int)response.StatusCode,
                    Body = new CppBytes()
                    {
                        len = bytes.Length,
                        buf = InteropHelper.AllocByteArray(bytes, false),
                    },
                    Headers = new CppArray<HttpHeader>()
                    {
                        len = task.Result.Headers.Count(),
                        array = InteropHelper.AllocObjectArray(list.ToArray()),
                    }
                };
                response.Dispose();
                CommonLogger.Info("EngineHttpApi request OK");
                var smartObject = InteropHelper.AllocObject(result, false);
                // OnSuccess runs before the FreeObject call, so the allocation made just above
                // stays alive only for the duration of the callback.
                InternalCallback.OnSuccess(result, Callback);
                InteropHelper.FreeObject(smartObject, result.GetType());
            }
            catch (Exception ex)
            {
                CommonLogger.Warn(ex, "EngineHttpApi request failed");
                InternalCallback.OnFailed(ex.ToString(), Callback);
                return;
            }
        }
    }
}
