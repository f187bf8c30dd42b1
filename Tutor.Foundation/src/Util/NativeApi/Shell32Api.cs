/*
 * The project's shell32 declaration of the command-line splitter.
 */
using System;
using System.Runtime.InteropServices;

namespace Tutor.Foundation.NativeApi
{
    public static class Shell32Api
    {
        [DllImport("shell32.dll", SetLastError = true)]
        public static extern IntPtr CommandLineToArgvW([MarshalAs(UnmanagedType.LPWStr)] string cmdLine, out int numArgs);
    }
}
