/*
 * Handles requests from the app box view by removing the Origin header from every outgoing
 * resource request before loading continues.
 */
using CefSharp;
using System.Collections.Generic;

namespace Tutor.UI.Web.Tool
{
    public class AppBoxRequestHandler : WebViewRequestBaseHandler
    {
        public override CefReturnValue OnBeforeResourceLoad(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, IRequestCallback callback)
        {
            var headers = request.Headers;
            headers.Remove("Origin");
            // The changed collection is assigned back so that the removal reaches the request.
            request.Headers = headers;
            return CefReturnValue.Continue;
        }
    }
}
