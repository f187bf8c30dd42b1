// Stand-in for CefSharp (outside code no registry serves): only the members this project calls.
using System.Collections.Generic;

namespace CefSharp
{
    public class CefSettings
    {
        public string UserAgent { get; set; }

        public bool PersistSessionCookies { get; set; }

        public int RemoteDebuggingPort { get; set; }

        public IDictionary<string, string> CefCommandLineArgs { get; } = new Dictionary<string, string>();

        public void SetOffScreenRenderingBestPerformanceArgs()
        {
            CefCommandLineArgs["disable-gpu"] = "1";
            CefCommandLineArgs["disable-gpu-compositing"] = "1";
        }
    }
}
