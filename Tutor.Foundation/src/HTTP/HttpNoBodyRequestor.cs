/*
 * Sends a bodiless request with the method fixed at construction. It can swap in a handler from
 * the caller's factory and lets a callback set headers, then logs the request and sends it through
 * the base class.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using static Tutor.Foundation.Util.Logger;

namespace Tutor.Foundation.HTTP
{
    public class HttpNoBodyRequestor : HttpRequestorBase
    {
        private readonly HttpMethod _method;

        public HttpNoBodyRequestor(HttpMethod method, HttpRequestorConfiguration configuration) : base(configuration)
        {
            _method = method;
        }

        public async Task<HttpResponseMessage> SendAsync(string url, Func<HttpClientHandler> clientHandler = null, Action<HttpRequestHeaders> headerHandler = null, HttpCompletionOption completionOption = HttpCompletionOption.ResponseContentRead)
        {
            if (clientHandler != null)
            {
                ClientHandler = clientHandler();
            }

            var request = new HttpRequestMessage(_method, url);

            headerHandler?.Invoke(request.Headers);

            // The cookie header is read whenever the handler uses cookies, but it only appears in
            // the curl log line.
            string cookie = null;
            if (ClientHandler != null && ClientHandler.UseCookies)
            {
                cookie = ClientHandler.CookieContainer.GetCookieHeader(request.RequestUri);
            }

            if (Configuration.VerboseLogging)
            {
                CommonLogger.Info(CurlCommandHelper.FromHttpRequestMessage(request, cookie));
            }

            // The completion option defaults to buffering the whole response; passing
            // ResponseHeadersRead lets the task finish once the headers arrive.
            return await SendAsync(request, completionOption);
        }
    }
}
