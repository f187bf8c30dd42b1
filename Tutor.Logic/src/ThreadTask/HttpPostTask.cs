/*
 * Wraps one synchronous HTTP POST as a queued task. The constructor stores a closure over the url,
 * request type, content type and result type in ExecuteHandler. The request type picks which body
 * property is sent through Poster: FileName with FormData, FormData alone, Stream, PostString,
 * FormData as JSON, or Bytes. The response is then read as a string or as a byte array, and on
 * status 200 ResponseHeaderHandler may turn the headers into Result. Run calls the start handler,
 * the closure and the completion handler in that order, or logs and calls the error handler on an
 * exception. Locker is set in every case.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using Newtonsoft.Json;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.Thread;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.Message;

namespace Tutor.Logic.ThreadTask
{
    public class HttpPostTask : QueuedTask
    {
        public HttpPostTask(string url, HttpPostRequestType type = HttpPostRequestType.String, string contentType = null, PostResultType resultType = PostResultType.String)
        {
            TaskName = "HTTP POST";
            Poster = new HttpPostSync();
            ExecuteHandler = me =>
            {
                HttpPostTask myTask = me as HttpPostTask;
                if (myTask == null)
                    return;

                switch (type)
                {
                    case HttpPostRequestType.File:
                        // A file upload sends FileName together with FormData; the final true is
                        // passed straight to PostFileSync.
                        myTask.Poster.PostFileSync(url, FileName, FormData, ClientHandler, ExtraHeader, HeaderHandler, true);
                        break;
                    case HttpPostRequestType.FormData:
                        myTask.Poster.PostFormDataSync(url,FormData,ClientHandler,ExtraHeader,HeaderHandler);
                        break;
                    case HttpPostRequestType.Stream:
                        // ReleaseMemeory only matters in this mode, where it goes along with
                        // Stream.
                        myTask.Poster.PostStreamSync(url,Stream,ClientHandler,ExtraHeader,HeaderHandler,ReleaseMemeory);
                        break;
                    case HttpPostRequestType.String:
                        myTask.Poster.PostStringSync(url, PostString, ClientHandler, ExtraHeader, HeaderHandler, contentType);
                        break;
                    case HttpPostRequestType.Json:
                        // Newtonsoft serializes FormData as a JSON object, so a=1 posts {"a":"1"}.
                        // The content type defaults to UTF-8 JSON when none was given.
                        myTask.Poster.PostStringSync(url, JsonConvert.SerializeObject(FormData), ClientHandler, ExtraHeader, HeaderHandler, contentType ?? "application/json; charset=utf-8");
                        break;
                    case HttpPostRequestType.Bytes:
                        myTask.Poster.PostBytesSync(url, Bytes, ClientHandler, ExtraHeader, HeaderHandler, contentType);
                        break;
                    default:
                        // Run catches this exception, logs it and reports it through ErrorHandler,
                        // so an unknown type never reaches the response reading.
                        throw new System.ArgumentOutOfRangeException(nameof(type), type, null);
                }

                HttpResponseMessage responseMessage = null;
                switch (resultType)
                {
                    case PostResultType.String:
                        var text = "";
                        StatusCode = myTask.Poster.GetResponse(ref text,out responseMessage);
                        Response = text;
                        break;
                    // Every result type other than String reads the body as raw bytes, so Response
                    // then holds a byte array.
                    default:
                        byte[] bytes;
                        StatusCode = myTask.Poster.GetResponse(out bytes, out responseMessage);
                        Response = bytes;
                        break;
                }

                // Headers go to ResponseHeaderHandler only on status 200; its return value becomes
                // ExtraData in the completion message.
                if (StatusCode == HttpStatusCode.OK && ResponseHeaderHandler != null)
                {
                    myTask.Result = ResponseHeaderHandler(responseMessage.Headers);
                }
            };
        }

        public HttpPostSync Poster { get; set; }

        public System.Func<HttpClientHandler> ClientHandler { get; set; }

        public System.Action<HttpRequestHeaders> HeaderHandler { get; set; }

        public System.Func<HttpResponseHeaders, object> ResponseHeaderHandler { get; set; }

        /// <summary>
        /// Read only by the Stream request type.
        /// </summary>
        public bool ReleaseMemeory { get; set; }

        /// <summary>
        /// Read by the File, FormData and Json request types.
        /// </summary>
        public IDictionary<string, string> FormData { get; set; }

        /// <summary>
        /// Passed to Poster for every request type.
        /// </summary>
        public IDictionary<string, string> ExtraHeader { get; set; }

        /// <summary>
        /// Read only by the String request type.
        /// </summary>
        public string PostString { get; set; }

        /// <summary>
        /// Read only by the Bytes request type.
        /// </summary>
        public byte[] Bytes { get; set; }

        /// <summary>
        /// Read only by the File request type.
        /// </summary>
        public string FileName { get; set; }

        public Stream Stream { get; set; }

        public object Response { get; set; }

        private HttpStatusCode StatusCode { get; set; }

        private object Result { get; set; }

        public override void Run()
        {
            try
            {
                if (StartHandler != null)
                    StartHandler();

                ExecuteHandler(this);

                if (CompleteHandler != null)
                {
                    var msg = new HttpMessage()
                    {
                        ExecutionState = TaskExecutionState.Completed,
                        StatusCode = StatusCode,
                        Response = Response,
                        DateTime = Poster?.Task?.Result?.Headers?.Date?.DateTime,
                        ExtraData = Result
                    };


                    CompleteHandler(msg);
                }
            }
            catch (System.Exception e)
            {
                CommonLogger.Error(e, "HTTP POST");
                if (ErrorHandler != null)
                {
                    var msg = new HttpMessage()
                    {
                        ExecutionState = TaskExecutionState.Error,
                        StatusCode = (HttpStatusCode)0
                    };

                    ErrorHandler(msg);
                }
            }
            finally
            {
                // Set on success and on failure, so any thread waiting on Locker is always
                // released.
                Locker.Set();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Releases Locker and Poster only when disposing is true and only the first time;
            // Stream and Response stay with the caller.
            if (disposing && (!_disposed))
            {
                _disposed = true;

                SafeDisposer<ManualResetEvent>.DisposeMe(Locker);
                Locker = null;

                SafeDisposer<HttpPostSync>.DisposeMe(Poster);
                Poster = null;
            }
        }
    }
}
