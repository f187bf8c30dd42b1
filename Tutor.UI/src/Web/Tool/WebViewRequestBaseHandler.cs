/* Request handler of the web views: lets every resource request go on unchanged unless a subclass overrides it. */
using CefSharp;

namespace Tutor.UI.Web.Tool
{
    public class WebViewRequestBaseHandler : IRequestHandler
    {
        public virtual CefReturnValue OnBeforeResourceLoad(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, IRequestCallback callback)
        {
            return CefReturnValue.Continue;
        }
    }
}
