/*
 * An API call that sends no body. StartRequest sends it in the background and hands the reply,
 * parsed from JSON into T, to CompleteHandler; GetObjectAsync returns the parsed reply and throws
 * on a failed status.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.Json;
using Tutor.Logic.Message;

namespace Tutor.Logic.API.Base
{
    /// <summary>
    /// T is the type the JSON reply is parsed into.
    /// </summary>
    public abstract class BaseNoBodyApi<T> : BaseApi
    {
        public Action<T> CompleteHandler { get; set; }

        protected BaseNoBodyApi(HttpMethod method) : base(method)
        {
        }

        public void StartRequest()
        {
            var requestor = new HttpNoBodyRequestor(Method, Configuration);
            // The reply is always read as a string, because OnInternalComplete parses it as JSON.
            HandleResponse(() => requestor.SendAsync(RequestUrl, CreateClientHandler), requestor, HttpResponseContentType.String);
        }

        public async Task<HttpResponseMessage> RunAsync()
        {
            using (var requestor = new HttpNoBodyRequestor(Method, Configuration))
            {
                return await requestor.SendAsync(RequestUrl, CreateClientHandler);
            }
        }

        /// <summary>
        /// Unlike StartRequest, this path surfaces failures as exceptions to the caller rather than
        /// through ErrorHandler.
        /// </summary>
        public async Task<T> GetObjectAsync()
        {
            using (var httpMessage = await RunAsync())
            {
                if (httpMessage.IsSuccessStatusCode)
                {
                    return JsonHelper.StringToObject<T>(await httpMessage.Content.ReadAsStringAsync());
                }

                // For example, a 404 gives "Http Response Code: [404]NotFound", and
                // Data["httpCode"] holds the status enum for callers to test.
                var exception = new HttpRequestException(string.Format("Http Response Code: [{0}]{1}",
                    (int)httpMessage.StatusCode, httpMessage.StatusCode));
                exception.Data.Add("httpCode", httpMessage.StatusCode);
                throw exception;
            }
        }

        protected override void OnInternalComplete(HttpMessage msg)
        {
            // A parse failure throws into HandleResponse, which reports it through ErrorHandler.
            var obj = JsonHelper.StringToObject<T>(msg.Response.ToString());
            CompleteHandler?.Invoke(obj);
        }

        /// <summary>
        /// CompleteHandler is cleared after the base clears ErrorHandler, so a pending reply
        /// reaches neither.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            CompleteHandler = null;
        }
    }
}
