/*
 * Wraps one synchronous HTTP GET as a queued task. The constructor stores a closure over the url
 * and response type in ExecuteHandler. That closure sends the request through Getter and reads the
 * body as a string or into a MemoryStream. On status 200, ResponseHeaderHandler turns the response
 * headers into Result. Run calls the optional start handler, then the closure, then the completion
 * handler with an HttpMessage holding the status, body, server date and Result; an exception
 * instead goes to the log and the error handler. Locker is set in every case, and Dispose releases
 * Locker and Getter once.
 */
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.Thread;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.Message;

namespace Tutor.Logic.ThreadTask
{
    public class HttpGetTask : QueuedTask
    {
        public HttpGetTask(string url, HttpGetResponseType type = HttpGetResponseType.String)
        {
            TaskName = "HTTP GET";
            Getter = new HttpGetSync();
            ExecuteHandler = me =>
            {
                HttpGetTask myTask = me as HttpGetTask;
                if (myTask == null)
                    return;
                myTask.Getter.GetSync(url,ClientHandler,HeaderHandler);

                HttpResponseMessage responseMessage = null;
                // A response type other than the two cases below leaves StatusCode and Response
                // unchanged.
                switch (type)
                {
                    case HttpGetResponseType.String:
                        var text = "";
                        StatusCode = myTask.Getter.GetResponse(ref text,out responseMessage);
                        Response = text;
                        break;
                    case HttpGetResponseType.Stream:
                        // The stream is stored in Response and handed to the caller; Dispose below
                        // does not release it.
                        var stream = new System.IO.MemoryStream();
                        StatusCode = myTask.Getter.GetResponse(stream, out responseMessage);
                        Response = stream;
                        break;
                }

                // Header parsing is skipped on any non-200 status or a missing response message,
                // so Result keeps its default of null.
                if (StatusCode == HttpStatusCode.OK && ResponseHeaderHandler != null && responseMessage != null)
                {
                    myTask.Result = ResponseHeaderHandler(responseMessage?.Headers);
                }
            };
        }

        public HttpGetSync Getter { get; set; }

        public System.Func<HttpClientHandler> ClientHandler { get; set; }

        public System.Action<HttpRequestHeaders> HeaderHandler { get; set; }

        public System.Func<HttpResponseHeaders, object> ResponseHeaderHandler { get; set; }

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
                        DateTime = Getter?.Task?.Result?.Headers?.Date?.DateTime,
                        ExtraData = Result
                    };


                    CompleteHandler(msg);
                }
            }
            catch (System.Exception e)
            {
                CommonLogger.Error(e, "HTTP GET");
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
            // Releases Locker and Getter only when disposing is true and only the first time; both
            // are nulled afterwards.
            if (disposing && (!_disposed))
            {
                _disposed = true;

                SafeDisposer<ManualResetEvent>.DisposeMe(Locker);
                Locker = null;

                SafeDisposer<HttpGetSync>.DisposeMe(Getter);
                Getter = null;
            }
        }
    }
}
