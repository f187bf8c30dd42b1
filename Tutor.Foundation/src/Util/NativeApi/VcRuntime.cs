/*
 * The project's C runtime declaration of memcpy, with byte offsets into source and destination.
 */
using System;
using System.Runtime.InteropServices;

namespace Tutor.Foundation.NativeApi
{
    public static class VcRuntime
    {
        [DllImport("msvcrt.dll", EntryPoint = "memcpy", CallingConvention = CallingConvention.Cdecl, SetLastError = false)]
        private static extern unsafe IntPtr MemCopy(byte* dest, byte* src, UIntPtr count);

        public static unsafe void CopyUnmanagedMemory(byte* src, int srcOffset, byte* dest, int destOffset, int count)
        {
            MemCopy(dest + destOffset, src + srcOffset, (UIntPtr)count);
        }
    }
}
