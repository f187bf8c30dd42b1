/*
 * The project's kernel32 declarations: version checks, memory and disk queries, LocalFree, waits,
 * the performance counter and the display/sleep execution state.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32.SafeHandles;

namespace Tutor.Foundation.NativeApi
{
    public static class Kernel32Api
    {
        /// <summary>
        /// Type-mask bits that tell VerifyVersionInfo which OsVersionInfoEx fields to compare; they
        /// can be ORed, e.g. major | minor gives 3.
        /// </summary>
        public const uint VER_MINORVERSION = 0x0000001;
        public const uint VER_MAJORVERSION = 0x0000002;
        public const uint VER_SERVICEPACKMAJOR = 0x0000020;
        /// <summary>
        /// Condition byte for VerSetConditionMask: the system's value must be greater than or equal
        /// to the one in the structure.
        /// </summary>
        public const byte VER_GREATER_EQUAL = 3;

        /// <summary>
        /// Flags for SetThreadExecutionState; with ES_CONTINUOUS a request stays in force until the
        /// next ES_CONTINUOUS call replaces it.
        /// </summary>
        private const uint ES_SYSTEM_REQUIRED = 0x00000001;
        private const uint ES_DISPLAY_REQUIRED = 0x00000002;
        private const uint ES_CONTINUOUS = 0x80000000;

        /// <summary>
        /// Unicode layout with a 128-character inline CSDVersion, matching the wide native
        /// structure; OSVersionInfoSize must hold Marshal.SizeOf of it before the call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct OsVersionInfoEx
        {
            public uint OSVersionInfoSize;
            public uint MajorVersion;
            public uint MinorVersion;
            public uint BuildNumber;
            public uint PlatformId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string CSDVersion;
            public ushort ServicePackMajor;
            public ushort ServicePackMinor;
            public ushort SuiteMask;
            public byte ProductType;
            public byte Reserved;
        }

        /// <summary>
        /// A class rather than a struct, so the [In, Out] parameter passes it by reference and the
        /// filled fields come back into the same instance.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class MemoryStatus
        {
            /// <summary>
            /// GlobalMemoryStatusEx reads Length first and fails unless it holds the structure's
            /// size, so each new instance sets it itself.
            /// </summary>
            public uint Length = (uint)Marshal.SizeOf(typeof(MemoryStatus));
            public uint MemoryLoad;
            public ulong TotalPhys;
            public ulong AvailPhys;
            public ulong TotalPageFile;
            public ulong AvailPageFile;
            public ulong TotalVirtual;
            public ulong AvailVirtual;
            public ulong AvailExtendedVirtual;
        }

        /// <summary>
        /// Returns nonzero when the running system meets every condition in conditionMask for the
        /// fields named in typeMask.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern int VerifyVersionInfo(ref OsVersionInfoEx versionInfo, uint typeMask, ulong conditionMask);

        /// <summary>
        /// Returns the mask with the condition for typeMask added; call it once per type bit, feed
        /// each result into the next call, and pass the final mask to VerifyVersionInfo.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern ulong VerSetConditionMask(ulong conditionMask, uint typeMask, byte condition);

        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GlobalMemoryStatusEx([In, Out] MemoryStatus buffer);

        /// <summary>
        /// freeBytesAvailable can be less than totalNumberOfFreeBytes, as it counts only the space
        /// the calling user may use.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetDiskFreeSpaceEx(string directoryName, out ulong freeBytesAvailable,
            out ulong totalNumberOfBytes, out ulong totalNumberOfFreeBytes);

        /// <summary>
        /// Frees memory that a native call allocated for the caller, such as the array
        /// CommandLineToArgvW returns; it returns IntPtr.Zero on success.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern IntPtr LocalFree(IntPtr mem);

        /// <summary>
        /// Goes through WaitHandle.SignalAndWait, which calls SignalObjectAndWait on Windows and
        /// also runs on Mono. Returns whether objectToWaitOn was signalled in time.
        /// </summary>
        public static bool SignalObjectAndWait(SafeWaitHandle objectToSignal, SafeWaitHandle objectToWaitOn,
            int milliseconds, bool alertable)
        {
            // Both handles are wrapped, not duplicated; a timeout of -1 (Timeout.Infinite) waits
            // without limit.
            return WaitHandle.SignalAndWait(new HandleWaitHandle(objectToSignal), new HandleWaitHandle(objectToWaitOn),
                milliseconds, false);
        }

        /// <summary>
        /// Borrows a handle owned by another WaitHandle; it is never disposed, so the owner keeps it.
        /// </summary>
        private sealed class HandleWaitHandle : WaitHandle
        {
            public HandleWaitHandle(SafeWaitHandle handle)
            {
                // Assigning SafeWaitHandle points this wrapper at the same OS handle the caller
                // holds.
                SafeWaitHandle = handle;
            }
        }

        /// <summary>
        /// Returns the previous execution state, or zero on failure; the caller here ignores it.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern uint SetThreadExecutionState(uint flags);

        /// <summary>
        /// Stopwatch reads QueryPerformanceCounter on Windows.
        /// </summary>
        public static long GetPerformanceCounter()
        {
            // Divide the difference of two readings by Stopwatch.Frequency to get seconds.
            return Stopwatch.GetTimestamp();
        }

        public static void EnableConstantDisplayAndPower(bool enable)
        {
            // Passing ES_CONTINUOUS alone clears the system and display requirements set earlier,
            // so the machine may sleep and the screen may turn off again.
            SetThreadExecutionState(enable
                ? ES_CONTINUOUS | ES_SYSTEM_REQUIRED | ES_DISPLAY_REQUIRED
                : ES_CONTINUOUS);
        }
    }
}
