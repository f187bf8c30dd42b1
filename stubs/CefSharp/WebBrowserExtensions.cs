// Stand-in for CefSharp (outside code no registry serves): only the members this project calls.
namespace CefSharp
{
    public static class WebBrowserExtensions
    {
        public static IFrame GetMainFrame(this IWebBrowser browser)
        {
            return browser.GetBrowser()?.MainFrame;
        }

        public static void ShowDevTools(this IWebBrowser browser)
        {
        }
    }
}
