// Stand-in for CefSharp (outside code no registry serves): only the members this project calls.
namespace CefSharp
{
    public class JavascriptResponse
    {
        public bool Success { get; set; }

        public string Message { get; set; }

        public object Result { get; set; }
    }
}
