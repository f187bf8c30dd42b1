/*
 * Fixes the HTTP verb to PUT for API calls that carry a body, in a one-type and a two-type form,
 * and hands the chosen body kind and content-type header to BaseHasBodyApi unchanged.
 */
using System.Net.Http;
using Tutor.Foundation.Interface;

namespace Tutor.Logic.API.Base
{
    public abstract class BasePutApi<T> :
        BaseHasBodyApi<T>,
        ICleanupable
        where T : class
    {
        /// <summary>
        /// Callers that omit both arguments get a string body labelled as UTF-8 JSON.
        /// </summary>
        protected BasePutApi(
            HttpRequestBodyContentType type = HttpRequestBodyContentType.String,
            string contentType = "application/json; charset=utf-8")
            : base(
                HttpMethod.Put,
                type,
                contentType) { }
    }

    public abstract class BasePutApi<TS, TR> :
        BaseHasBodyApi<TS, TR>
        where TS : class
        where TR : class
    {
        protected BasePutApi(
            HttpRequestBodyContentType type = HttpRequestBodyContentType.String,
            string contentType = "application/json; charset=utf-8")
            : base(
                HttpMethod.Put,
                type,
                contentType) { }
    }
}
