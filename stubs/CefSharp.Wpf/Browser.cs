// Stand-in for CefSharp.Wpf (outside code no registry serves): only the members this project calls.
using System.Threading.Tasks;

namespace CefSharp.Wpf
{
    internal class Browser : IBrowser
    {
        public IFrame MainFrame { get; } = new Frame();
    }

    internal class Frame : IFrame
    {
        public void ExecuteJavaScriptAsync(string code, string scriptUrl, int startLine)
        {
        }

        public Task<JavascriptResponse> EvaluateScriptAsync(string script)
        {
            return Task.FromResult(new JavascriptResponse { Success = false, Message = "No JavaScript engine in this build" });
        }
    }
}
