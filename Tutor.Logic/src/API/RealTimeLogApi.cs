/*
 * POSTs a batch of real-time log events, already gzip-compressed JSON, as the request bytes.
 */
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class RealTimeLogApi : BasePostApi<byte[]>
    {
        public RealTimeLogApi() : base(HttpRequestBodyContentType.Bytes, "application/octet-stream")
        {
        }

        protected override string RequestUrl => UrlFactory.GetRealTimeLogUrl();
    }
}
