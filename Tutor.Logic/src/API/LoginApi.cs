/*
 * POSTs the login form (the Parameters) and types the reply as UserAccountVo. The Set-Cookie
 * lines of a successful login are saved as the session cookies.
 */
using Tutor.Foundation.HTTP;
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.Message;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class LoginApi : BasePostApi<object, UserAccountVo>
    {
        public LoginApi() : base(HttpRequestBodyContentType.FormUrlEncoded)
        {
        }

        protected override string RequestUrl => UrlFactory.FormatLoginUrl();

        protected override void OnInternalComplete(HttpMessage msg)
        {
            if (msg.Cookie != null && msg.Cookie.Count > 0)
            {
                ExtraHttpHandler.SaveCookie(msg.Cookie);
            }
            base.OnInternalComplete(msg);
        }
    }
}
