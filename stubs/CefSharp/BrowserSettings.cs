// Stand-in for CefSharp (outside code no registry serves): only the members this project calls.
namespace CefSharp
{
    public enum CefState
    {
        Default,
        Enabled,
        Disabled
    }

    public class BrowserSettings
    {
        public CefState FileAccessFromFileUrls { get; set; }

        public CefState UniversalAccessFromFileUrls { get; set; }
    }
}
