// Stand-in for CefSharp.Wpf (outside code no registry serves): only the members this project calls.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace CefSharp.Wpf
{
    public class ChromiumWebBrowser : Control, IWebBrowser, IDisposable
    {
        private readonly Dictionary<string, object> _jsObjects = new Dictionary<string, object>();
        private Browser _browser = new Browser();
        private string _address;
        private string _loadedAddress;

        public ChromiumWebBrowser()
        {
            BrowserSettings = new BrowserSettings();
            Loaded += (sender, e) => BeginLoad();
        }

        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;

        public string Address
        {
            get
            {
                return _address;
            }

            set
            {
                _address = value;
                BeginLoad();
            }
        }

        public BrowserSettings BrowserSettings { get; set; }

        public IRequestHandler RequestHandler { get; set; }

        public IContextMenuHandler MenuHandler { get; set; }

        public void Load(string url)
        {
            Address = url;
        }

        /// <summary>
        /// The object is only stored here, and no page ever sees it; CefSharp exposes the object to
        /// JavaScript.
        /// </summary>
        public void RegisterJsObject(string name, object objectToBind, bool camelCaseJavascriptNames)
        {
            _jsObjects[name] = objectToBind;
        }

        public IBrowser GetBrowser()
        {
            return _browser;
        }

        private void BeginLoad()
        {
            if (_browser == null || !IsLoaded || string.IsNullOrEmpty(_address) || _address == _loadedAddress)
            {
                return;
            }
            var address = _address;
            _loadedAddress = address;
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                if (_browser == null || address != _address)
                {
                    return;
                }
                // This stub raises the event on the dispatcher with a fixed 200 and fetches
                // nothing; CefSharp raises it on a CEF thread after a real load.
                FrameLoadEnd?.Invoke(this, new FrameLoadEndEventArgs(_browser, _browser.MainFrame, 200));
            }));
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            _browser = null;
            _jsObjects.Clear();
            FrameLoadEnd = null;
        }
    }
}
