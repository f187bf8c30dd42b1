// Stand-in for CefSharp (outside code no registry serves): only the members this project calls.
using System.Collections.Specialized;
using System.Threading.Tasks;

namespace CefSharp
{
    public interface IWebBrowser
    {
        IBrowser GetBrowser();
    }

    public interface IBrowser
    {
        IFrame MainFrame { get; }
    }

    public interface IFrame
    {
        void ExecuteJavaScriptAsync(string code, string scriptUrl, int startLine);

        Task<JavascriptResponse> EvaluateScriptAsync(string script);
    }

    public interface IRequest
    {
        NameValueCollection Headers { get; set; }
    }

    public interface IRequestCallback
    {
    }

    public enum CefReturnValue
    {
        Cancel,
        Continue
    }

    /// <summary>
    /// This stub declares only this callback; CefSharp's IRequestHandler has many more, and
    /// implementers must provide them.
    /// </summary>
    public interface IRequestHandler
    {
        CefReturnValue OnBeforeResourceLoad(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, IRequestCallback callback);
    }

    public interface IContextMenuHandler
    {
    }
}
