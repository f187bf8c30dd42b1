/*
 * Copies managed data into unmanaged memory from AllocHGlobal for native calls, frees it again,
 * and copies native byte buffers back.
 */
using System;
using System.Runtime.InteropServices;

namespace Tutor.Foundation.NativeApi
{
    public static class InteropHelper
    {
        public static IntPtr AllocObject(object obj, bool fDeleteOld)
        {
            var ptr = Marshal.AllocHGlobal(Marshal.SizeOf(obj));
            Marshal.StructureToPtr(obj, ptr, fDeleteOld);
            return ptr;
        }

        public static IntPtr AllocByteArray(byte[] data, bool fDeleteOld)
        {
            var ptr = Marshal.AllocHGlobal(data.Length);
            Marshal.Copy(data, 0, ptr, data.Length);
            return ptr;
        }

        /// <summary>
        /// The items are laid out one after another, as a native array of the structure.
        /// </summary>
        public static IntPtr AllocObjectArray<T>(T[] items)
        {
            var size = Marshal.SizeOf(typeof(T));
            var ptr = Marshal.AllocHGlobal(size * items.Length);
            for (var i = 0; i < items.Length; i++)
            {
                Marshal.StructureToPtr(items[i], new IntPtr(ptr.ToInt64() + i * size), false);
            }
            return ptr;
        }

        /// <summary>
        /// Releases what a structure of the given type holds, then the block itself. Arrays and
        /// primitive types hold nothing further.
        /// </summary>
        public static void FreeObject(IntPtr ptr, Type type)
        {
            if (ptr == IntPtr.Zero)
            {
                return;
            }
            if (type != null && !type.IsArray && !type.IsPrimitive)
            {
                Marshal.DestroyStructure(ptr, type);
            }
            Marshal.FreeHGlobal(ptr);
        }

        public static void FreeObjectArray(IntPtr ptr, Type type, int count)
        {
            if (ptr == IntPtr.Zero)
            {
                return;
            }
            var size = Marshal.SizeOf(type);
            for (var i = 0; i < count; i++)
            {
                Marshal.DestroyStructure(new IntPtr(ptr.ToInt64() + i * size), type);
            }
            Marshal.FreeHGlobal(ptr);
        }

        /// <summary>
        /// False, with an empty array, when there is no buffer to copy.
        /// </summary>
        public static bool ParsePtrToByteArray(IntPtr ptr, int length, out byte[] data)
        {
            if (ptr == IntPtr.Zero || length <= 0)
            {
                data = new byte[0];
                return false;
            }
            data = new byte[length];
            Marshal.Copy(ptr, data, 0, length);
            return true;
        }
    }
}
