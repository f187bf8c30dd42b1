// Stand-in for the native live engine wrapper (not the real engine), only the members the project calls.
using System;
using System.Runtime.InteropServices;

namespace Tutor.EngineWrapper
{
    [StructLayout(LayoutKind.Sequential)]
    public struct CppBytes
    {
        public IntPtr buf;
        public int len;

        public byte[] ToBytes()
        {
            var bytes = new byte[buf == IntPtr.Zero || len <= 0 ? 0 : len];
            if (bytes.Length > 0)
            {
                Marshal.Copy(buf, bytes, 0, bytes.Length);
            }
            return bytes;
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct CppString
    {
        public string str;

        public static implicit operator string(CppString value)
        {
            return value.str;
        }

        public static implicit operator CppString(string value)
        {
            return new CppString { str = value };
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct CppArray<T>
    {
        public IntPtr array;
        public int len;

        public object[] ToObjectArray()
        {
            var items = new object[array == IntPtr.Zero || len <= 0 ? 0 : len];
            var size = Marshal.SizeOf(typeof(T));
            for (var i = 0; i < items.Length; i++)
            {
                items[i] = Marshal.PtrToStructure(new IntPtr(array.ToInt64() + (long)i * size), typeof(T));
            }
            return items;
        }
    }
}
