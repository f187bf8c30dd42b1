/*
 * Makes a WPF window flash on the taskbar, or stops that flashing, through FlashWindowEx on the
 * window's native handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using Tutor.Foundation.NativeApi;

namespace Tutor.Foundation.Util
{
    /// <summary>
    ///     http://www.codeproject.com/Tips/128628/WPF-Make-Window-Flash-on-Taskbar-Windows-7-Specifi
    /// </summary>
    public static class TaskbarHelper
    {
        /// <summary>
        /// The default count is uint.MaxValue. The Timer flag keeps the caption and taskbar button
        /// flashing until StopFlashingWindow sends the Stop flag; a null window is ignored.
        /// </summary>
        public static void FlashWindow(Window win, uint count = 0xffffffff)
        {
            if (null == win)
                return;

            // The handle is zero until the window has a native source, for example before it is
            // shown.
            var interop = new WindowInteropHelper(win);
            var flashInfo = new User32Api.Flashwinfo
            {
                hwnd = interop.Handle,
                dwFlags = (uint)User32Api.Flashw.All | (uint)User32Api.Flashw.Timer,
                uCount = count,
                dwTimeout = 0
            };
            // FlashWindowEx reads cbSize to check the structure layout, so it must equal the
            // marshalled size of the struct.
            flashInfo.cbSize = System.Convert.ToUInt32(Marshal.SizeOf(flashInfo));
            User32Api.FlashWindowEx(ref flashInfo);
        }

        public static void StopFlashingWindow(Window win)
        {
            var interop = new WindowInteropHelper(win);
            var flashInfo = new User32Api.Flashwinfo();
            flashInfo.hwnd = interop.Handle;
            flashInfo.cbSize = System.Convert.ToUInt32(Marshal.SizeOf(flashInfo));
            flashInfo.dwFlags = (uint)User32Api.Flashw.Stop;
            flashInfo.uCount = uint.MaxValue;
            flashInfo.dwTimeout = 0;
            User32Api.FlashWindowEx(ref flashInfo);
        }
    }
}
