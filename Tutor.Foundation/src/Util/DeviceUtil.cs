/*
 * Reports facts about the local machine, each gathered from its own source: network adapters, a
 * BIOS registry key, native WinINet, disk and WLAN wrappers, WPF tablet devices and a WMI keyboard
 * query. The static methods share no state and need no call order. Some methods return a fallback
 * such as "unknown", Unkonwn or -1 when something fails. Others, such as DriveFreeBytes,
 * HasTouchInput and HasPhysicalKeyboard, let exceptions reach the caller.
 */
using System;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows.Input;
using static Tutor.Foundation.Util.Logger;
using NativeWifi;
using Tutor.Foundation.NativeApi;

namespace Tutor.Foundation.Util
{
    public static class DeviceUtil
    {
        /// <summary>
        /// Get machine unique id
        /// </summary>
        /// <returns></returns>
        public static string GetMachineUniqueId()
        {
            var networkDevices = NetworkInterface.GetAllNetworkInterfaces();
            // The result is the Id of whichever adapter the system lists first, whatever its type
            // or status. With no adapters the result is an empty string.
            if (networkDevices.Any())
            {
                return networkDevices[0].Id;
            }

            return string.Empty;
        }

        /// <summary>
        /// get the internet connect state, eg, wifi, ethernet, unknown
        /// </summary>
        /// <returns></returns>
        public static NetworkType GetNetworkEnumType()
        {
            NetworkType connectType = NetworkType.Unkonwn;
            try
            {
                // Only the first adapter whose status is Up decides the result. When none is Up,
                // FirstOrDefault yields null, reading NetworkInterfaceType throws, and the catch
                // below reports Unkonwn.
                switch (NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(net =>
                    net.OperationalStatus == OperationalStatus.Up).NetworkInterfaceType)
                {
                    case NetworkInterfaceType.Wireless80211:
                        connectType = NetworkType.Wifi;
                        break;
                    case NetworkInterfaceType.Ethernet:
                    // Both Ethernet kinds map to the same value.
                    case NetworkInterfaceType.GigabitEthernet:
                        connectType = NetworkType.Ethernet;
                        break;
                    default:
                        connectType = NetworkType.Unkonwn;
                        break;
                }
            }
            catch
            {
                connectType = NetworkType.Unkonwn;
            }

            return connectType;
        }

        /// <summary>
        /// Get device product model
        /// </summary>
        /// <returns></returns>
        public static string GetDeviceModel()
        {
            string devModel;
            try
            {
                // A missing key or a missing value makes OpenSubKey or GetValue yield null, so the
                // next call throws and the catch returns "unknown".
                Microsoft.Win32.RegistryKey localKey =
                    Microsoft.Win32.Registry.LocalMachine.OpenSubKey("HARDWARE\\DESCRIPTION\\System\\BIOS");
                try
                {
                    devModel = localKey.GetValue("SystemProductName").ToString();
                }
                finally
                {
                    localKey?.Close();
                }
            }
            catch
            {
                devModel = "unknown";
            }

            return devModel;
        }

        /// <summary>
        /// check if current device has been through the Lan
        /// </summary>
        /// <returns></returns>
        public static bool InternetConnected()
        {
            // desc is passed by ref, but its value is never read afterwards; only the boolean
            // result is returned.
            int desc = 0;
            return WinInetApi.InternetGetConnectedState(ref desc, 0);
        }

        /// <summary>
        /// get the free space for specify partition
        /// </summary>
        /// <param name="folderName"></param>
        /// <param name="freespace"></param>
        /// <returns></returns>
        public static bool DriveFreeBytes(string folderName, out ulong freespace)
        {
            // Null and empty input both raise ArgumentNullException before any native call.
            if (string.IsNullOrEmpty(folderName))
            {
                throw new ArgumentNullException("folderName");
            }

            // A trailing backslash is appended, so "C:" becomes "C:\", a directory root. A path
            // that already ends in one is left as is.
            if (!folderName.EndsWith("\\"))
            {
                folderName += '\\';
            }

            ulong free, dummy1, dummy2;

            // Only the first out value reaches the caller; the other two are discarded. On failure
            // freespace is 0 and the result is false, so callers must check the result to tell a
            // failed query from a full disk.
            if (Kernel32Api.GetDiskFreeSpaceEx(folderName, out free, out dummy1, out dummy2))
            {
                freespace = free;
                return true;
            }
            else
            {
                freespace = 0;
                return false;
            }
        }

        /// <summary>
        /// check if current device has touch panel
        /// </summary>
        /// <returns></returns>
        public static bool HasTouchInput()
        {
            // The result is true as soon as any tablet device reports the Touch type. A pen-only
            // digitizer does not count.
            return Tablet.TabletDevices.Cast<TabletDevice>().Any(IsTouchDevice);
        }

        private static bool IsTouchDevice(TabletDevice device)
        {
            return device.Type == TabletDeviceType.Touch;
        }

        /// <summary>
        /// get current device signal quality
        /// </summary>
        /// <returns></returns>
        public static int GetWlanSignalQuality()
        {
            // The result is the highest link quality among all BSS entries on every WLAN
            // interface; for example, entries of 40 and 75 give 75. With no interfaces or entries
            // it stays 0. Any exception turns it into -1, so callers can tell no signal from a
            // failed query.
            var qualityValue = 0;
            try
            {
                WlanClient client = new WlanClient();
                foreach (WlanClient.WlanInterface wlanIfaceObj in client.Interfaces)
                {
                    var bssList = wlanIfaceObj.GetNetworkBssList();
                    foreach (var bssEntry in bssList)
                    {
                        var wlanInfo = bssEntry;
                        qualityValue = Math.Max(qualityValue, (int)wlanInfo.linkQuality);
                        // Each entry's SSID bytes are decoded as ASCII only for this log line.
                        CommonLogger.Info(
                            $"network ssid: {Encoding.ASCII.GetString(wlanInfo.dot11Ssid.SSID)}, quality: {wlanInfo.linkQuality}");
                    }
                }
            }
            catch (Exception exp)
            {
                CommonLogger.Info($"Get signal strength failed {exp}");
                qualityValue = -1;
            }

            return qualityValue;
        }

        /// <summary>
        /// check if current device has physical keyboard
        /// </summary>
        /// <returns></returns>
        public static bool HasPhysicalKeyboard()
        {
            string query = "Win32_Keyboard";
            using (ManagementObjectSearcher search = new ManagementObjectSearcher(new SelectQuery(query)))
            using (var keyboards = search.Get())
            {
                var usbKeyBoard = false;
                // Only the first keyboard's Description is inspected, because the loop breaks after
                // one pass.
                foreach (var sd in keyboards)
                {
                    usbKeyBoard = ((string)sd["Description"]).Contains("USB");
                    break;
                }

                // The result is true when more than one keyboard is present or the first one is
                // described as USB. For example, a single PS/2 keyboard gives false, and two keyboards
                // of any kind give true. The non-short-circuit | evaluates both sides, so Count is
                // always read.
                return keyboards.Count > 1 | usbKeyBoard;
            }
        }
    }
}
