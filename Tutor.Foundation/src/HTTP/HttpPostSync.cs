/*
 * Adds blocking versions of HttpPostAsync's stream, string, byte, form-data and file posts. Each
 * starts the matching asynchronous post, then waits on Join, and returns false if either step
 * fails; Join is not called when the start fails. Once a post has returned true, the response
 * methods read the inherited Task's HttpResponseMessage, either whole or with its body as a string
 * or as bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;

namespace Tutor.Foundation.HTTP
{
    public class HttpPostSync : HttpPostAsync
    {
        /// <summary>
        /// releaeMemory is passed unchanged to PostStreamAsync, along with the handler factory,
        /// extra headers and header callback.
        /// </summary>
        public bool PostStreamSync(string url, Stream stream, Func<HttpClientHandler> clientHandler = null,
            IDictionary<string, string> extraHeaders = null, Action<System.Net.Http.Headers.HttpRequestHeaders> headerHandler = null, bool releaeMemory = false)
        {
            if (!PostStreamAsync(url, stream, clientHandler, extraHeaders, headerHandler, releaeMemory)
                || !Join())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// contentType is forwarded to PostStringAsync together with the string body.
        /// </summary>
        public bool PostStringSync(string url, string s, Func<HttpClientHandler> clientHandler = null,
            IDictionary<string, string> extraHeaders = null, Action<System.Net.Http.Headers.HttpRequestHeaders> headerHandler = null, string contentType = null)
        {
            if (!PostStringAsync(url, s, clientHandler, extraHeaders, headerHandler, contentType)
                || !Join())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Behaves like PostStringSync, but sends the byte array as the body.
        /// </summary>
        public bool PostBytesSync(string url, byte[] b, Func<HttpClientHandler> clientHandler = null,
            IDictionary<string, string> extraHeaders = null, Action<System.Net.Http.Headers.HttpRequestHeaders> headerHandler = null, string contentType = null)
        {
            if (!PostBytesAsync(url, b, clientHandler, extraHeaders, headerHandler, contentType)
                || !Join())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// formData goes to PostFormDataAsync as the form fields of the request.
        /// </summary>
        public bool PostFormDataSync(string url, IDictionary<string, string> formData, Func<HttpClientHandler> clientHandler = null,
            IDictionary<string, string> extraHeaders = null, Action<System.Net.Http.Headers.HttpRequestHeaders> headerHandler = null)
        {
            if (!PostFormDataAsync(url, formData, clientHandler, extraHeaders, headerHandler)
                || !Join())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The file path and form fields go to PostFileAsync along with the handler and header
        /// arguments.
        /// </summary>
        public bool PostFileSync(string url, string file, IDictionary<string, string> formData,
            Func<HttpClientHandler> clientHandler = null, IDictionary<string, string> extraHeaders = null, Action<System.Net.Http.Headers.HttpRequestHeaders> headerHandler = null, bool releaeMemory = false)
        {
            if (!PostFileAsync(url, file, formData, clientHandler, extraHeaders, headerHandler)
                || !Join())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the message without reading its content, which leaves any body access to the
        /// caller.
        /// </summary>
        public HttpResponseMessage GetResponseMessage()
        {
            return Task.Result;
        }

        /// <summary>
        /// Blocks on Task.Result and then on reading the body as a string, so call it only after a
        /// post has succeeded. The returned status belongs to the same message handed out.
        /// </summary>
        public HttpStatusCode GetResponse(ref string response, out HttpResponseMessage message)
        {
            message = Task.Result;
            response = message.Content.ReadAsStringAsync().Result;
            return Task.Result.StatusCode;
        }

        /// <summary>
        /// Reads the body as raw bytes rather than text; it blocks the same way as the string
        /// overload.
        /// </summary>
        public HttpStatusCode GetResponse(out byte[] response, out HttpResponseMessage message)
        {
            message = Task.Result;
            response = message.Content.ReadAsByteArrayAsync().Result;
            return Task.Result.StatusCode;
        }
    }
}
