// Stand-in for CefSharp (outside code no registry serves): only the members this project calls.
namespace CefSharp
{
    public static class Cef
    {
        private static readonly ICookieManager GlobalCookieManager = new CookieManager();
        private static CefSettings _settings;

        public static bool Initialize(CefSettings settings, bool performDependencyCheck, bool shutdownOnProcessExit)
        {
            // A second call returns false in this stub; CefSharp throws instead.
            if (_settings != null)
            {
                return false;
            }
            _settings = settings;
            return true;
        }

        public static void Shutdown()
        {
            _settings = null;
        }

        public static ICookieManager GetGlobalCookieManager()
        {
            return GlobalCookieManager;
        }
    }
}
