/*
 * The project's user32 declarations: taskbar flashing, child window creation and placement, and
 * the RECT layout.
 */
using System;
using System.Runtime.InteropServices;

namespace Tutor.Foundation.NativeApi
{
    public static class User32Api
    {
        /// <summary>
        /// cbSize must hold Marshal.SizeOf of this struct before FlashWindowEx; dwFlags takes
        /// Flashw values, uCount the number of flashes and dwTimeout the flash rate in
        /// milliseconds, where zero means the cursor blink rate.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct Flashwinfo
        {
            public uint cbSize;
            public IntPtr hwnd;
            public uint dwFlags;
            public uint uCount;
            public uint dwTimeout;
        }

        public enum Flashw : uint
        {
            Stop = 0,
            /// <summary>
            /// All combines flashing the caption (1) and the taskbar button (2); Timer keeps
            /// flashing until a call with Stop.
            /// </summary>
            All = 3,
            Timer = 4
        }

        /// <summary>
        /// Right and Bottom are edges, not sizes: the width is Right - Left.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct Rect
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool FlashWindowEx(ref Flashwinfo flashInfo);

        [DllImport("user32.dll", EntryPoint = "CreateWindowEx", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr CreateWindowEx(int exStyle, string className, string windowName, int style,
            int x, int y, int width, int height, IntPtr parent, IntPtr menu, IntPtr instance,
            [MarshalAs(UnmanagedType.AsAny)] object param);

        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool DestroyWindow(IntPtr hwnd);

        [DllImport("user32.dll", EntryPoint = "SetWindowPos", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SetWindowPosNative(IntPtr hwnd, IntPtr insertAfter, int x, int y, int cx, int cy, uint flags);

        /// <summary>
        /// Takes insertAfter as an int so that special z-order values such as -1 can be passed
        /// directly; -1 becomes IntPtr(-1), and flags are reinterpreted as uint.
        /// </summary>
        public static bool SetWindowPos(IntPtr hwnd, int insertAfter, int x, int y, int cx, int cy, int flags)
        {
            return SetWindowPosNative(hwnd, new IntPtr(insertAfter), x, y, cx, cy, (uint)flags);
        }
    }
}
