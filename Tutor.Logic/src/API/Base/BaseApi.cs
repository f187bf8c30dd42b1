/*
 * Shared base of the API calls: sends through Foundation's requestors with the cookie store's
 * handler, turns a reply into an HttpMessage (body, status, server date, Set-Cookie lines) and
 * hands a 2xx reply to OnInternalComplete, any other status or a failure to ErrorHandler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.Interface;
using Tutor.Logic.Message;
using Tutor.Logic.URL;
using static Tutor.Foundation.Util.Logger;

namespace Tutor.Logic.API.Base
{
    public abstract class BaseApi : ICleanupable
    {
        /// <summary>
        /// Volatile because Cancel may run on another thread while HandleResponse awaits; the flag
        /// is read after the reply arrives.
        /// </summary>
        private volatile bool _cancelled;

        protected BaseApi(HttpMethod method)
        {
            Method = method;
        }

        protected HttpMethod Method { get; }

        protected abstract string RequestUrl { get; }

        public Action<ApiErrorMessage> ErrorHandler { get; set; }

        public bool IsExecuting { get; private set; }

        /// <summary>
        /// One configuration shared by every API instance, with verbose request logging on.
        /// </summary>
        protected static HttpRequestorConfiguration Configuration { get; } = new HttpRequestorConfiguration { VerboseLogging = true };

        /// <summary>
        /// The requestors call this factory for each send; the default handler carries the stored
        /// cookies.
        /// </summary>
        protected virtual HttpClientHandler CreateClientHandler()
        {
            return CookieManager.GetCookieHandler();
        }

        protected async Task HandleResponse(Func<Task<HttpResponseMessage>> send, HttpRequestorBase requestor, HttpResponseContentType responseContentType)
        {
            // Reset at the start so that a Cancel from an earlier call does not suppress this one.
            _cancelled = false;
            IsExecuting = true;
            HttpMessage message;
            try
            {
                // The requestor is disposed only after the body has been read into the message.
                using (requestor)
                using (var response = await send())
                {
                    message = await ToHttpMessageAsync(response, responseContentType);
                }
            }
            catch (Exception ex)
            {
                // Walks down to the deepest inner exception; for an HttpRequestException wrapping
                // a WebException, the WebException is what the analysis and the error message
                // receive.
                var innermost = ex;
                while (innermost.InnerException != null)
                {
                    innermost = innermost.InnerException;
                }
                CommonLogger.Warn(ex, GetType().Name + " request failed");
                HttpsFailureAnalysor.Analysis(innermost);
                message = new HttpMessage { InnermostException = innermost };
            }
            IsExecuting = false;

            // Cancelling does not abort the request; it only drops the result, so neither the
            // completion nor the error handler runs.
            if (_cancelled)
            {
                return;
            }

            // Only 200 to 299 counts as success: 204 completes, while 304 or 404 goes to
            // ErrorHandler.
            if (message.InnermostException == null && (int)message.StatusCode >= 200 && (int)message.StatusCode < 300)
            {
                try
                {
                    OnInternalComplete(message);
                    return;
                }
                catch (Exception ex)
                {
                    CommonLogger.Warn(ex, GetType().Name + " complete failed");
                    // An exception thrown while completing is reported through ErrorHandler
                    // together with the original status and body.
                    message.InnermostException = ex;
                }
            }

            ErrorHandler?.Invoke(new ApiErrorMessage(message) { ApiType = GetType() });
        }

        /// <summary>
        /// Binary replies are kept as byte[] and others as string; the Date header becomes local
        /// time or null, and a reply without Set-Cookie gets an empty list rather than null.
        /// </summary>
        protected static async Task<HttpMessage> ToHttpMessageAsync(HttpResponseMessage response, HttpResponseContentType responseContentType)
        {
            return new HttpMessage
            {
                StatusCode = response.StatusCode,
                Response = responseContentType == HttpResponseContentType.Binary
                    ? (object)await response.Content.ReadAsByteArrayAsync()
                    : await response.Content.ReadAsStringAsync(),
                DateTime = response.Headers.Date?.LocalDateTime,
                Cookie = response.Headers.TryGetValues("Set-Cookie", out var cookies) ? cookies.ToList() : new List<string>(),
            };
        }

        protected virtual void OnInternalComplete(HttpMessage msg)
        {
        }

        public void Cancel()
        {
            _cancelled = true;
        }

        /// <summary>
        /// Dropping ErrorHandler means a reply still in flight reports to no one.
        /// </summary>
        public virtual void Cleanup()
        {
            Cancel();
            ErrorHandler = null;
        }
    }
}
