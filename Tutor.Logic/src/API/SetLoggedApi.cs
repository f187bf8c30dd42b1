/*
 * POSTs an empty body to tell the server this client has logged in.
 */
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class SetLoggedApi : BasePostApi<object>
    {
        protected override string RequestUrl => UrlFactory.GetLoggedInUrl();
    }
}
