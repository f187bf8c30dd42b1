/*
 * Adds a typed reply to a call that sends a body. The reply JSON is parsed into TR and then either
 * handed to CompleteHandler when the base class reports completion, or returned from
 * GetObjectAsync. A failed status throws instead of parsing the reply.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Tutor.Foundation.Json;
using Tutor.Logic.Message;

namespace Tutor.Logic.API.Base
{
    public abstract class BaseHasBodyApi<TS, TR> : BaseHasBodyApi<TS> where TS : class where TR : class
    {
        public Action<TR> CompleteHandler { get; set; }

        protected BaseHasBodyApi(HttpMethod method, HttpRequestBodyContentType type = HttpRequestBodyContentType.String, string contentType = "application/json; charset=utf-8")
            : base(method, type, contentType)
        {
        }

        protected override void OnInternalComplete(HttpMessage msg)
        {
            var obj = JsonHelper.StringToObject<TR>(msg.Response.ToString());
            // With no handler set, the parsed object is discarded.
            CompleteHandler?.Invoke(obj);
        }

        public async Task<TR> GetObjectAsync(TS postObject = null)
        {
            var httpMessage = await RunAsync(postObject);

            if (httpMessage.IsSuccessStatusCode)
            {
                return JsonHelper.StringToObject <TR> (await httpMessage.Content.ReadAsStringAsync());
            }
            else
            {
                // A 404 gives "Http Response Code: [404]NotFound". The status enum is also stored
                // in Data under "httpCode", so callers can branch on it without parsing text.
                var exception = new HttpRequestException(string.Format("Http Response Code: [{0}]{1}",
                    (int)httpMessage.StatusCode, httpMessage.StatusCode));
                exception.Data.Add("httpCode", httpMessage.StatusCode);
                throw exception;
            }
        }

        public override void Cleanup()
        {
            base.Cleanup();
            // This drops the reference to the subscriber, so a later completion cannot call it.
            CompleteHandler = null;
        }
    }
}
