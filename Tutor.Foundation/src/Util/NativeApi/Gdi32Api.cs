/*
 * The project's gdi32 declarations: releasing a GDI object (such as an HBITMAP) once it is copied.
 */
using System;
using System.Runtime.InteropServices;

namespace Tutor.Foundation.NativeApi
{
    public static class Gdi32Api
    {
        [DllImport("gdi32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool DeleteObject(IntPtr hObject);
    }
}
