/*
 * Answers questions about the running Windows version, the entry program's file version, the
 * installed .NET Framework 4.x release and physical memory. IsWindowsVersionOrGreater is the core
 * check: it asks the native version verifier whether the OS is at least a given major version,
 * minor version and service pack. IsWindows7OrHigher, IsVistaOrHigher and GetOSVersion are built
 * on that check. The remaining methods read the environment, the registry or a native memory
 * query, each on its own. A static holder for one fixed widget key sits beside them.
 */
using System;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using Tutor.Foundation.NativeApi;

namespace Tutor.Foundation.Util
{
    public static class WidgetHelper
    {
        /// <summary>
        /// This is one shared instance with OrgId and WidgetId set to 1. Every reader gets the same
        /// object, so changing its properties affects all users.
        /// </summary>
        public static readonly Proto.CommonProto.WidgetKeyProto XiaoSpeakingWidgetKey =
            new Proto.CommonProto.WidgetKeyProto()
            {
                //hardcode in here
                OrgId = 1,
                WidgetId = 1,
            };
    }

    public class VersionHelper
    {
        #region FIELDS/CONSTANTS

        /// <summary>
        /// Bytes in one gigabyte, 1024^3 = 1073741824. It is a double so that dividing a byte count
        /// by it gives a fractional result.
        /// </summary>
        private const double BytesPerGigaByte = 1024.0 * 1024 * 1024;
        #endregion

        /// <summary>   Is windows version or greater. </summary>
        public static bool IsWindowsVersionOrGreater(uint majorVersion, uint minorVersion, ushort servicePackMajor)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                return false;
            }

            // The structure size field must be filled in for the native verifier to accept the
            // structure. Only the major, minor and service pack fields carry the requested
            // version.
            var versionInfo = new Kernel32Api.OsVersionInfoEx
            {
                OSVersionInfoSize = (uint)Marshal.SizeOf(typeof(Kernel32Api.OsVersionInfoEx)),
                MajorVersion = majorVersion,
                MinorVersion = minorVersion,
                ServicePackMajor = servicePackMajor
            };

            // Chains three condition-mask calls so that major, minor and service pack major are
            // each compared with greater-or-equal.
            var versionOrGreaterMask = Kernel32Api.VerSetConditionMask(
                Kernel32Api.VerSetConditionMask(
                    Kernel32Api.VerSetConditionMask(0, Kernel32Api.VER_MAJORVERSION, Kernel32Api.VER_GREATER_EQUAL),
                    Kernel32Api.VER_MINORVERSION, Kernel32Api.VER_GREATER_EQUAL),
                Kernel32Api.VER_SERVICEPACKMAJOR, Kernel32Api.VER_GREATER_EQUAL);

            // The type mask names the same three fields, so only they are checked. A nonzero
            // result means the system meets the request. For example, on 6.3 (8.1) asking for 6.1
            // gives true and asking for 10.0 gives false.
            const uint versionOrGreaterCheckTypeMask = Kernel32Api.VER_MAJORVERSION | Kernel32Api.VER_MINORVERSION |
                                                       Kernel32Api.VER_SERVICEPACKMAJOR;
            return
                Kernel32Api.VerifyVersionInfo(ref versionInfo, versionOrGreaterCheckTypeMask, versionOrGreaterMask) != 0;
        }


        /// <summary>   Is windows7 or higher. </summary>
        /// <returns>   true if it succeeds, false if it fails. </returns>
        public static bool IsWindows7OrHigher()
        {
            return IsWindowsVersionOrGreater(6, 1, 0);
        }

        /// <summary>   Is Vista or higher. </summary>
        /// <returns>   true if it succeeds, false if it fails. </returns>
        public static bool IsVistaOrHigher()
        {
            return IsWindowsVersionOrGreater(6, 0, 0);
        }

        /// <summary>   Gets execution version. </summary>
        /// <returns>   The execution version. </returns>
        public static string GetExecutionVersion()
        {
            // The entry assembly is null when no managed executable started the process, such as
            // under an unmanaged host, and then an empty string is returned.
            Assembly f = Assembly.GetEntryAssembly();

            if (f == null)
            {
                return String.Empty;
            }

            // This is the Win32 file version of the executable file, not the assembly version.
            return FileVersionInfo.GetVersionInfo(f.Location).FileVersion;
        }

        /// <summary>   Gets short execution version. </summary>
        /// <returns>   The short execution version. </returns>
        public static string GetShortExecutionVersion()
        {
            return Regex.Replace(GetExecutionVersion(), @"\.\d+$", String.Empty);
        }

        /// <summary>   Gets oS version. </summary>
        /// <returns>   The oS version. </returns>
        public static Version GetOSVersion()
        {
            // This is the version the environment reports. Versions with major 5 or below are
            // returned as reported.
            var osVersion = Environment.OSVersion.Version;

            // The probes run from newest to oldest, so the first one that succeeds wins. For 10
            // and 6.3, build and revision are reset to 0; for 6.2, 6.1 and 6.0 the reported build
            // and revision are kept. For example, a reported 6.2.9200 with a successful 6.3 probe
            // becomes 6.3.0.0.
            if (osVersion.Major > 5)
            {
                if (IsWindowsVersionOrGreater(10, 0, 0))
                {
                    osVersion = new Version(10, 0, 0, 0);
                }
                else if (IsWindowsVersionOrGreater(6, 3, 0))
                {
                    // make sure osVersion is 6.3 (8.1) AFTER initialized
                    osVersion = new Version(6, 3, 0, 0);
                }
                else if (IsWindowsVersionOrGreater(6, 2, 0))
                {
                    // make sure osVersion is 6.2 (8/8.0) AFTER initialized
                    osVersion = new Version(6, 2, osVersion.Build, osVersion.Revision);
                }
                else if (IsWindowsVersionOrGreater(6, 1, 0))
                {
                    // make sure osVersion is 6.1 (7) AFTER initialized
                    osVersion = new Version(6, 1, osVersion.Build, osVersion.Revision);
                }
                else if (IsWindowsVersionOrGreater(6, 0, 0))
                {
                    // make sure osVersion is 6.0 (Vista) AFTER initialized
                    osVersion = new Version(6, 0, osVersion.Build, osVersion.Revision);
                }
            }

            return osVersion;
        }

        /// <summary>   Gets oS architecture. </summary>
        /// <returns>   The oS architecture. </returns>
        public static string GetOSArch()
        {
            return (!Environment.Is64BitOperatingSystem) ? "x86" : "x64";
        }

        /// <summary>   Gets platform id. </summary>
        /// <returns>   The platform id. </returns>
        public static string GetPlatformID()
        {
            // Returns the name of the PlatformID enum value, such as Win32NT.
            return Environment.OSVersion.Platform.ToString();
        }

        public static string GetDotNetVersionFromRegistry()
        {
            try
            {
                // Opens the 32-bit registry view of HKLM explicitly, so the same key is read
                // whether the process runs as 32-bit or 64-bit. The using block closes the subkey
                // on every return path.
                using (
                    var ndpKey =
                        RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32)
                            .OpenSubKey("SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v4\\Full\\"))
                {
                    // A missing v4 Full key and a missing Release value both give "Lower than 4.5"
                    // rather than an error.
                    if (ndpKey == null)
                    {
                        return "Lower than 4.5";
                    }

                    object value = ndpKey.GetValue("Release");
                    if (value == null)
                    {
                        return "Lower than 4.5";
                    }
                    else
                    {
                        // The Release DWORD is converted to int. If the conversion fails, the
                        // exception ends in the general catch below.
                        return CheckFor45DotVersion(System.Convert.ToInt32(value));
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                // Permission failures get their own message, and any other exception is reported
                // with its message, so callers always receive a string.
                return "Fail to get version. Not authorized";
            }
            catch (Exception exp)
            {
                return string.Format("Fail to get version. Reason: {0}", exp.Message);
            }
        }

        /// <summary>
        /// Maps a Release value to a label by testing thresholds from highest to lowest, so the
        /// first threshold the value reaches wins. For example, 394802 gives "4.6.2 or later" and
        /// 394300 gives "4.6.1 or later". Anything below the lowest threshold gives the no-4.5
        /// message.
        /// </summary>
        private static string CheckFor45DotVersion(int releaseKey)
        {

            if (releaseKey >= 461308)
            {
                return "4.7.1 or later";
            }
            else if (releaseKey >= 460798)
            {
                return "4.7 or later";
            }
            else if (releaseKey >= 394802)
            {
                return "4.6.2 or later";
            }
            else if (releaseKey >= 394254)
            {
                return "4.6.1 or later";
            }
            else if (releaseKey >= 393295)
            {
                return "4.6 or later";
            }
            else if (releaseKey >= 379893)
            {
                return "4.5.2 or later";
            }
            else if (releaseKey >= 378675)
            {
                return "4.5.1 or later";
            }
            else if (releaseKey >= 378389)
            {
                return "4.5 or later";
            }

            return "No 4.5 or later version detected";
        }

        public static string GetInstalledPhysicalMemory()
        {
            ulong installedMemory;
            // The native call fills in the structure. If the call fails, a message string is
            // returned instead of a size.
            var mStatus = new Kernel32Api.MemoryStatus();
            if (Kernel32Api.GlobalMemoryStatusEx(mStatus))
            {
                installedMemory = mStatus.TotalPhys;
            }
            else
            {
                return "Failed to retrieve installed memory";
            }
            // Dividing by 1073741824 gives gigabytes, formatted with up to two decimals. For
            // example, 8589934592 bytes gives "8 GB" and 17070489600 bytes gives "15.9 GB".
            var gigabyteCount = installedMemory / BytesPerGigaByte;
            return gigabyteCount.ToString("#.##") + " GB";
        }
    }
}
