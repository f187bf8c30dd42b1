/*
 * Starts a POST without waiting for it, with a stream, text, bytes, url-encoded form fields or a
 * file as body: the running send is kept in Task, and Join waits for it and tells whether it
 * finished without an error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using static Tutor.Foundation.Util.Logger;

namespace Tutor.Foundation.HTTP
{
    public class HttpPostAsync : HttpHasBodyRequestor
    {
        private const string FileFormKey = "file";

        public HttpPostAsync() : base(HttpMethod.Post, new HttpRequestorConfiguration())
        {
        }

        public Task<HttpResponseMessage> Task { get; private set; }

        /// <summary>
        /// With releaeMemory the stream is disposed as soon as the send has ended.
        /// </summary>
        public bool PostStreamAsync(string url, Stream stream, Func<HttpClientHandler> clientHandler = null,
            IDictionary<string, string> extraHeaders = null, Action<HttpRequestHeaders> headerHandler = null, bool releaeMemory = false)
        {
            if (!Start(url, () => SendStreamAsync(url, stream, clientHandler, extraHeaders, headerHandler)))
            {
                return false;
            }

            if (releaeMemory && stream != null)
            {
                Task.ContinueWith(t => stream.Dispose());
            }

            return true;
        }

        public bool PostStringAsync(string url, string s, Func<HttpClientHandler> clientHandler = null,
            IDictionary<string, string> extraHeaders = null, Action<HttpRequestHeaders> headerHandler = null, string contentType = null)
        {
            return Start(url, () => SendStringAsync(url, s, clientHandler, extraHeaders, headerHandler, contentType));
        }

        public bool PostBytesAsync(string url, byte[] b, Func<HttpClientHandler> clientHandler = null,
            IDictionary<string, string> extraHeaders = null, Action<HttpRequestHeaders> headerHandler = null, string contentType = null)
        {
            return Start(url, () => SendBytesAsync(url, b, clientHandler, extraHeaders, headerHandler, contentType));
        }

        public bool PostFormDataAsync(string url, IDictionary<string, string> formData, Func<HttpClientHandler> clientHandler = null,
            IDictionary<string, string> extraHeaders = null, Action<HttpRequestHeaders> headerHandler = null)
        {
            return Start(url, () => SendFormUrlEncodedAsync(url, formData, clientHandler, extraHeaders, headerHandler));
        }

        /// <summary>
        /// Sends the file as a multipart part named "file", next to the form fields.
        /// </summary>
        public bool PostFileAsync(string url, string file, IDictionary<string, string> formData,
            Func<HttpClientHandler> clientHandler = null, IDictionary<string, string> extraHeaders = null, Action<HttpRequestHeaders> headerHandler = null)
        {
            return Start(url, () => SendFormMultiPartAsync(url, FileFormKey, file, MimeType.GetMIMEType(file), formData, clientHandler, extraHeaders, headerHandler));
        }

        /// <summary>
        /// Blocks until the started request ends; false when none was started or it failed.
        /// </summary>
        public bool Join()
        {
            if (Task == null)
            {
                return false;
            }

            try
            {
                Task.Wait();
                return true;
            }
            catch (Exception e)
            {
                CommonLogger.Warn(e, "HTTP POST");
                return false;
            }
        }

        private bool Start(string url, Func<Task<HttpResponseMessage>> send)
        {
            try
            {
                Task = send();
                return true;
            }
            catch (Exception e)
            {
                CommonLogger.Warn(e, "HTTP POST " + url);
                return false;
            }
        }
    }
}
