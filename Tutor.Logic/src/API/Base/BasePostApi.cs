/*
 * Fixes the HTTP verb to POST for API calls that carry a body, in the same two forms as the PUT
 * bases, and forwards the body kind and content type to BaseHasBodyApi.
 */
using System.Net.Http;

namespace Tutor.Logic.API.Base
{
    public abstract class BasePostApi<T> :
        BaseHasBodyApi<T>
        where T : class
    {
        protected BasePostApi(
            HttpRequestBodyContentType type = HttpRequestBodyContentType.String,
            string contentType = "application/json; charset=utf-8")
            : base(
                HttpMethod.Post,
                type,
                contentType) { }
    }

    public abstract class BasePostApi<TS, TR> :
        BaseHasBodyApi<TS, TR>
        where TS : class
        where TR : class
    {
        /// <summary>
        /// TS and TR must both be reference types; as elsewhere, the defaults give a string body
        /// sent as UTF-8 JSON.
        /// </summary>
        protected BasePostApi(
            HttpRequestBodyContentType type = HttpRequestBodyContentType.String,
            string contentType = "application/json; charset=utf-8")
            : base(
                HttpMethod.Post,
                type,
                contentType) { }
    }
}
