/*
 * Adds blocking calls on top of HttpGetAsync. GetSync starts the request and then waits on Join.
 * The response methods then read the finished HttpResponseMessage from the inherited Task.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;

namespace Tutor.Foundation.HTTP
{
    public class HttpGetSync : HttpGetAsync
    {
        public bool GetSync(string url, Func<HttpClientHandler> clientHandler = null, Action<System.Net.Http.Headers.HttpRequestHeaders> headerHandler = null)
        {
            // False if the request could not be started, or if waiting on it did not succeed; Join
            // is skipped when the start fails.
            if (!GetAsync(url, clientHandler, headerHandler)
                || !Join())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Call only after GetSync has returned true, because Task.Result and the body read both
        /// block until they complete.
        /// </summary>
        public HttpStatusCode GetResponse(ref string response, out HttpResponseMessage message)
        {
            message = Task.Result;
            response = message.Content.ReadAsStringAsync().Result;
            return Task.Result.StatusCode;
        }

        public HttpStatusCode GetResponse(Stream response, out HttpResponseMessage message)
        {
            message = Task.Result;

            // A null stream skips the body, so the caller gets only the status and the message.
            if (response != null)
            {
                var stream = message.Content.ReadAsStreamAsync().Result;
                stream.CopyTo(response);
            }

            return Task.Result.StatusCode;
        }
        
        public HttpResponseMessage GetResponseMessage()
        {
            return Task.Result;
        }
    }
}
