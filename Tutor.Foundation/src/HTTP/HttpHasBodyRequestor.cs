/*
 * Builds requests with a body for one fixed HTTP method, wrapping a stream, form fields, text,
 * bytes or an uploaded file in suitable content, and sends them all through one private path. That
 * path applies the caller's handler factory and headers, logs a curl command for form and text
 * sends when verbose logging is on, drops the Expect and Connection headers, and sends through the
 * base class. Stream-backed content is kept in a field so that Dispose releases it.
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
    public class HttpHasBodyRequestor : HttpRequestorBase
    {
        /// <summary>
        /// Set once at construction; every request this instance builds uses it.
        /// </summary>
        private readonly HttpMethod _method;
        /// <summary>
        /// Holds the StreamContent from the latest stream or multipart send. Each such send
        /// replaces it, and Dispose releases whatever it holds last.
        /// </summary>
        private StreamContent _streamContent;

        public HttpHasBodyRequestor(HttpMethod method, HttpRequestorConfiguration configuration) : base(configuration)
        {
            _method = method;
        }

        public Task<HttpResponseMessage> SendStreamAsync(string url, Stream stream, Func<HttpClientHandler> clientHandler = null, IDictionary<string, string> extraHeaders = null, Action<HttpRequestHeaders> headerHandler = null, string contentType = null)
        {
            var request = new HttpRequestMessage(_method, url);

            if (stream != null)
            {
                // Rewinding means a stream the caller has already written or read is sent from its
                // first byte. The stream must support seeking, or Seek throws.
                stream.Seek(0, SeekOrigin.Begin);
                _streamContent = new StreamContent(stream);
            }
            else
            {
                _streamContent = new StreamContent(new MemoryStream());
            }

            // An explicit content type wins. A blank or whitespace value falls back to
            // application/octet-stream, and a malformed value makes Parse throw before anything is
            // sent.
            if (!string.IsNullOrWhiteSpace(contentType))
            {
                _streamContent.Headers.ContentType = MediaTypeHeaderValue.Parse(contentType);
            }
            else
            {
                _streamContent.Headers.ContentType = MediaTypeHeaderValue.Parse("application/octet-stream");
            }

            request.Content = _streamContent;

            return SendContentAsync(request, clientHandler, extraHeaders, headerHandler, false);
        }

        public Task<HttpResponseMessage> SendFormUrlEncodedAsync(string url, IDictionary<string, string> parameters, Func<HttpClientHandler> clientHandler = null, IDictionary<string, string> extraHeaders = null, Action<HttpRequestHeaders> headerHandler = null)
        {
            var request = new HttpRequestMessage(_method, url);
            // The fields are URL-encoded, and with logging on that encoded text becomes the curl
            // -d argument.
            var formContent = new FormUrlEncodedContent(parameters);
            request.Content = formContent;
            return SendContentAsync(request, clientHandler, extraHeaders, headerHandler);
        }

        public Task<HttpResponseMessage> SendStringAsync(string url, string s, Func<HttpClientHandler> clientHandler = null, IDictionary<string, string> extraHeaders = null, Action<HttpRequestHeaders> headerHandler = null, string contentType = null)
        {

            var request = new HttpRequestMessage(_method, url);

            var content = new StringContent(s ?? string.Empty);

            if (!string.IsNullOrWhiteSpace(contentType))
            {
                content.Headers.ContentType = MediaTypeHeaderValue.Parse(contentType);
            }
            else
            {
                content.Headers.ContentType = MediaTypeHeaderValue.Parse("text/plain; charset=utf-8");
            }

            request.Content = content;

            return SendContentAsync(request, clientHandler, extraHeaders, headerHandler);
        }

        public Task<HttpResponseMessage> SendBytesAsync(string url, byte[] b, Func<HttpClientHandler> clientHandler = null, IDictionary<string, string> extraHeaders = null, Action<HttpRequestHeaders> headerHandler = null, string contentType = null)
        {
            var request = new HttpRequestMessage(_method, url);

            var content = new ByteArrayContent(b);

            // Bytes also default to UTF-8 text/plain when no type is given. Like streams, they are
            // never logged.
            if (!string.IsNullOrWhiteSpace(contentType))
            {
                content.Headers.ContentType = MediaTypeHeaderValue.Parse(contentType);
            }
            else
            {
                content.Headers.ContentType = MediaTypeHeaderValue.Parse("text/plain; charset=utf-8");
            }

            request.Content = content;

            return SendContentAsync(request, clientHandler, extraHeaders, headerHandler, false);
        }

        public Task<HttpResponseMessage> SendFormMultiPartAsync(string url, string formKey, string filename, string mimeType, IDictionary<string, string> parameters = null, Func<HttpClientHandler> clientHandler = null, IDictionary<string, string> extraHeaders = null, Action<HttpRequestHeaders> headerHandler = null)
        {
            var request = new HttpRequestMessage(_method, url);

            // The boundary is 24 dashes followed by the current UTC tick count, so ticks 5000 give
            // 24 dashes then 5000. The same string must appear in the Content-Type set below.
            var boundary = "------------------------" + DateTime.UtcNow.Ticks;
            var multipartContent = new MultipartFormDataContent(boundary);
            if (parameters != null)
            {
                foreach (var parameter in parameters)
                {
                    multipartContent.Add(new StringContent(parameter.Value), parameter.Key);
                }
            }
            // filename is both the path opened here and the file name sent in the part.
            // FileMode.Open throws if that file does not exist.
            _streamContent = new StreamContent(new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read));
            _streamContent.Headers.ContentType = new MediaTypeHeaderValue(mimeType);
            multipartContent.Add(_streamContent, "\"" + formKey + "\"", "\"" + filename + "\"");

            // Overwrites the content type so that the header names the same boundary that
            // separates the parts.
            multipartContent.Headers.ContentType = MediaTypeHeaderValue.Parse("multipart/form-data; boundary=" + boundary);
            request.Content = multipartContent;

            return SendContentAsync(request, clientHandler, extraHeaders, headerHandler, false);
        }

        private Task<HttpResponseMessage> SendContentAsync(
            HttpRequestMessage request,
            Func<HttpClientHandler> clientHandler = null,
            IDictionary<string, string> extraHeaders = null,
            Action<HttpRequestHeaders> headerHandler = null,
            bool loggingEnabled = true)
        {
            if (clientHandler != null)
            {
                ClientHandler = clientHandler();
            }

            if (extraHeaders != null)
            {
                // Extra headers go on the request headers, which reject content header names such
                // as Content-Type. They are added before headerHandler runs, so the handler can
                // still change them.
                foreach (var header in extraHeaders)
                {
                    request.Headers.Add(header.Key, header.Value);
                }
            }

            headerHandler?.Invoke(request.Headers);

            // The command is built before Expect and Connection are cleared, so it shows the
            // headers as callers set them, plus the cookies the handler would attach.
            if (loggingEnabled && Configuration.VerboseLogging)
            {
                string cookie = null;
                if (ClientHandler != null && ClientHandler.UseCookies)
                {
                    cookie = ClientHandler.CookieContainer.GetCookieHeader(request.RequestUri);
                }
                CommonLogger.Info(CurlCommandHelper.FromHttpRequestMessage(request, cookie));
            }

            // Clearing Expect and turning off ExpectContinue stops the client from waiting for a
            // 100-continue reply before it sends the body. Any Connection tokens set by callers
            // are dropped too.
            request.Headers.Expect.Clear();
            request.Headers.ExpectContinue = false;
            request.Headers.Connection.Clear();
            return SendAsync(request, HttpCompletionOption.ResponseContentRead);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposing the StreamContent also closes its stream, including a file opened for
                // a multipart upload if that was the last send.
                _streamContent?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
