/*
 * Starts a GET without waiting for it: the running send is kept in Task, and Join waits for it
 * and tells whether it finished without an error.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using static Tutor.Foundation.Util.Logger;

namespace Tutor.Foundation.HTTP
{
    public class HttpGetAsync : HttpNoBodyRequestor
    {
        public HttpGetAsync() : base(HttpMethod.Get, new HttpRequestorConfiguration())
        {
        }

        public Task<HttpResponseMessage> Task { get; private set; }

        /// <summary>
        /// Returns false when the request could not be started, for example for a malformed url.
        /// </summary>
        public bool GetAsync(string url, Func<HttpClientHandler> clientHandler = null, Action<HttpRequestHeaders> headerHandler = null)
        {
            try
            {
                Task = SendAsync(url, clientHandler, headerHandler);
                return true;
            }
            catch (Exception e)
            {
                CommonLogger.Warn(e, "HTTP GET " + url);
                return false;
            }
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
                CommonLogger.Warn(e, "HTTP GET");
                return false;
            }
        }
    }
}
