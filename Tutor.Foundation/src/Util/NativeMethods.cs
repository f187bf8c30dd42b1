/*
 * Wraps the shell's command-line splitter so a single string is turned into an argument array by
 * the same quoting rules Windows uses for program arguments.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security;
using Tutor.Foundation.NativeApi;

namespace Tutor.Foundation.Util
{
    [SuppressUnmanagedCodeSecurity]
    internal static class NativeMethods
    {
        public static string[] CommandLineToArgvW(string cmdLine)
        {
            var argv = IntPtr.Zero;
            try
            {
                var numArgs = 0;

                argv = Shell32Api.CommandLineToArgvW(cmdLine, out numArgs);
                // A zero result means the native call failed; a parameterless Win32Exception takes
                // its message from the last Win32 error.
                if (argv == IntPtr.Zero)
                    throw new Win32Exception();

                var result = new string[numArgs];
                for (var i = 0; i < numArgs; i++)
                {
                    // The native result is an array of pointers to Unicode strings, so entry i
                    // sits at i times the pointer size.
                    var curArg = Marshal.ReadIntPtr(argv, i * Marshal.SizeOf(typeof(IntPtr)));
                    result[i] = Marshal.PtrToStringUni(curArg);
                }

                return result;
            }
            finally
            {
                // The whole pointer array is one block that must be released with LocalFree. It is
                // freed in finally so the block is not leaked when copying throws.
                Kernel32Api.LocalFree(argv);
            }
        }

        public delegate IntPtr MessageHandler(WindowMessage uMsg, IntPtr wParam, IntPtr lParam, out bool handled);
    }
}
