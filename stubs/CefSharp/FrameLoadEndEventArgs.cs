// Stand-in for CefSharp (outside code no registry serves): only the members this project calls.
using System;

namespace CefSharp
{
    public class FrameLoadEndEventArgs : EventArgs
    {
        public FrameLoadEndEventArgs(IBrowser browser, IFrame frame, int httpStatusCode)
        {
            Browser = browser;
            Frame = frame;
            HttpStatusCode = httpStatusCode;
        }

        public IBrowser Browser { get; }

        public IFrame Frame { get; }

        public int HttpStatusCode { get; }
    }
}
