/*
 * Hosts a Win32 "static" child window inside WPF through HwndHost. BuildWindowCore creates it
 * under the parent handle that WPF supplies, DestroyWindowCore destroys it, and SetSize resizes it
 * afterwards. Both creation and resizing place the window at (-10000, -10000), and WndProc leaves
 * every message unhandled.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using Tutor.Foundation.NativeApi;

namespace Tutor.UI.Control
{
    /// <summary>  
    /// WPF中嵌入win32的控件类  
    /// </summary>  
    public class VideoWindowHost : HwndHost
    {
        /// <summary>
        /// Sizes are truncated to whole pixels, so 240.7 becomes 240. They are stored for
        /// BuildWindowCore, which reads them when WPF creates the window.
        /// </summary>
        public VideoWindowHost(double height, double width)
        {
            this._hostHeight = (int)height;
            this._hostWidth = (int)width;
        }

        private const int OutOfScreenX = -10000;
        private const int OutOfScreenY = -10000;
        private int _hostHeight;
        private int _hostWidth;
        internal const int WS_CHILD = 0x40000000;
        internal const int WS_VISIBLE = 0x10000000;
        internal const int HOST_ID = 2;
        internal const int SWP_SHOWWINDOW = 0x0040;

        public void SetSize(double height, double width)
        {
            this._hostHeight = (int)height;
            this._hostWidth = (int)width;
            // Needs the window to exist, since it uses Handle. Note that this method takes height
            // then width, while SetWindowPos receives width then height.
            User32Api.SetWindowPos(this.Handle, 0,
                OutOfScreenX, OutOfScreenY, this._hostWidth, this._hostHeight, SWP_SHOWWINDOW);
        }

        protected override HandleRef BuildWindowCore(HandleRef hwndParent)
        {

            // WS_CHILD ties the window to WPF's parent handle, and HOST_ID is passed as its
            // child-window identifier.
            IntPtr hwndHost = User32Api.CreateWindowEx(0, "static", null, WS_CHILD | WS_VISIBLE, OutOfScreenX,
                OutOfScreenY, this._hostWidth, this._hostHeight, hwndParent.Handle, new IntPtr(HOST_ID),
                IntPtr.Zero, 0);
            return new HandleRef(this, hwndHost);
        }

        protected override void DestroyWindowCore(HandleRef hwnd)
        {
            User32Api.DestroyWindow(hwnd.Handle);
        }

        protected override IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            handled = false;
            return IntPtr.Zero;
        }

    }
}
