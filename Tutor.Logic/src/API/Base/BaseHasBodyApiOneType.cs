/*
 * An API call that sends a body of type TS: a JSON or plain string, bytes, a stream, the
 * Parameters as form fields, or a file as multipart form data, chosen at construction.
 * StartPost sends it in the background and hands the reply message to CompleteHandler.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Tutor.Foundation.HTTP;
using Tutor.Logic.Message;

namespace Tutor.Logic.API.Base
{
    /// <summary>
    /// TS is limited to reference types so that the body can default to null.
    /// </summary>
    public abstract class BaseHasBodyApi<TS> : BaseApi where TS : class
    {
        /// <summary>
        /// Fixed for the lifetime of the instance; Send switches on it for every call.
        /// </summary>
        private readonly HttpRequestBodyContentType _bodyType;
        private readonly string _contentType;

        public Action<HttpMessage> CompleteHandler { get; set; }

        /// <summary>
        /// Parameters supply the form fields for FormUrlEncoded and FormMultiPart; only
        /// FormMultiPart reads FormKey, FileName and MimeType.
        /// </summary>
        public Dictionary<string, string> Parameters { get; set; }

        public string FileName { get; set; }

        public string FormKey { get; set; }

        public string MimeType { get; set; }

        /// <summary>
        /// The content type applies to String, Bytes and Stream bodies; the two form kinds ignore
        /// it.
        /// </summary>
        protected BaseHasBodyApi(HttpMethod method, HttpRequestBodyContentType type = HttpRequestBodyContentType.String, string contentType = "application/json; charset=utf-8")
            : base(method)
        {
            _bodyType = type;
            _contentType = contentType;
        }

        public void StartPost(TS body = null, HttpResponseContentType responseContentType = HttpResponseContentType.String)
        {
            var requestor = new HttpHasBodyRequestor(Method, Configuration);
            // Not awaited: StartPost returns at once, the result arrives through CompleteHandler
            // or ErrorHandler, and HandleResponse disposes the requestor.
            HandleResponse(() => Send(requestor, body), requestor, responseContentType);
        }

        public async Task<HttpResponseMessage> RunAsync(TS body = null)
        {
            // The requestor is disposed once the response is returned; disposing the
            // HttpResponseMessage is left to the caller.
            using (var requestor = new HttpHasBodyRequestor(Method, Configuration))
            {
                return await Send(requestor, body);
            }
        }

        private Task<HttpResponseMessage> Send(HttpHasBodyRequestor requestor, TS body)
        {
            switch (_bodyType)
            {
                case HttpRequestBodyContentType.Bytes:
                    // A body that is not a byte[] is sent as an empty array.
                    return requestor.SendBytesAsync(RequestUrl, body as byte[] ?? new byte[0], CreateClientHandler, contentType: _contentType);
                case HttpRequestBodyContentType.Stream:
                    return requestor.SendStreamAsync(RequestUrl, body as Stream, CreateClientHandler, contentType: _contentType);
                case HttpRequestBodyContentType.FormUrlEncoded:
                    // The body argument is ignored here; null Parameters send an empty form.
                    return requestor.SendFormUrlEncodedAsync(RequestUrl, Parameters ?? new Dictionary<string, string>(), CreateClientHandler);
                case HttpRequestBodyContentType.FormMultiPart:
                    return requestor.SendFormMultiPartAsync(RequestUrl, FormKey, FileName, MimeType, Parameters, CreateClientHandler);
                default:
                    // A string is sent as it is, any other object as its JSON, and null as null;
                    // for example new { a = 1 } becomes {"a":1}.
                    var text = body as string ?? (body == null ? null : JsonConvert.SerializeObject(body));
                    return requestor.SendStringAsync(RequestUrl, text, CreateClientHandler, contentType: _contentType);
            }
        }

        protected override void OnInternalComplete(HttpMessage msg)
        {
            // CompleteHandler receives the whole message, unparsed.
            CompleteHandler?.Invoke(msg);
        }

        public override void Cleanup()
        {
            base.Cleanup();
            CompleteHandler = null;
        }
    }
}
