/*
 * Common base of the requestors: holds the configuration and the client handler a send goes
 * through, sends a prepared request with an HttpClient over that handler, and releases the handler
 * on Dispose.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Tutor.Foundation.HTTP
{
    public abstract class HttpRequestorBase : IDisposable
    {
        private bool _disposed;

        private readonly CancellationTokenSource _cancellation = new CancellationTokenSource();

        protected HttpRequestorBase(HttpRequestorConfiguration configuration)
        {
            Configuration = configuration ?? new HttpRequestorConfiguration();
        }

        protected HttpRequestorConfiguration Configuration { get; }

        /// <summary>
        /// Replaced by the caller's handler factory before a send; a plain handler is made when
        /// none was given.
        /// </summary>
        protected HttpClientHandler ClientHandler { get; set; }

        protected Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, HttpCompletionOption completionOption)
        {
            if (ClientHandler == null)
            {
                ClientHandler = new HttpClientHandler();
            }

            // The handler outlives the client, so requests still running on an earlier client are
            // not cut off; Dispose releases the handler.
            var client = new HttpClient(ClientHandler, false);
            return client.SendAsync(request, completionOption, _cancellation.Token);
        }

        /// <summary>
        /// Cancels the requests in flight and every later send of this requestor.
        /// </summary>
        public void Cancel()
        {
            _cancellation.Cancel();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed && disposing)
            {
                _disposed = true;
                ClientHandler?.Dispose();
            }
        }
    }
}
