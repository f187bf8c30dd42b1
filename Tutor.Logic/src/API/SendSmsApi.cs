/*
 * POSTs the form in Parameters (the encrypted phone) to have an SMS verification code sent.
 */
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class SendSmsApi : BasePostApi<object>
    {
        public SendSmsApi() : base(HttpRequestBodyContentType.FormUrlEncoded)
        {
        }

        protected override string RequestUrl => UrlFactory.FormatVerifierUrl();
    }
}
