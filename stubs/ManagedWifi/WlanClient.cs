// Stand-in for the outside library ManagedWifi (namespace NativeWifi): only the members this project calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace NativeWifi
{
    /// <summary>
    /// A client session of the Windows WLAN service (wlanapi.dll), closed when collected.
    /// </summary>
    public class WlanClient
    {
        private const int WlanInterfaceInfoOffset = 8;
        private const int WlanInterfaceInfoSize = 532;

        private readonly IntPtr _clientHandle;

        public WlanClient()
        {
            uint negotiatedVersion;
            ThrowOnError(WlanApi.WlanOpenHandle(WlanApi.ClientVersion, IntPtr.Zero, out negotiatedVersion, out _clientHandle));
        }

        ~WlanClient()
        {
            if (_clientHandle != IntPtr.Zero)
            {
                WlanApi.WlanCloseHandle(_clientHandle, IntPtr.Zero);
            }
        }

        public WlanInterface[] Interfaces
        {
            get
            {
                IntPtr list;
                ThrowOnError(WlanApi.WlanEnumInterfaces(_clientHandle, IntPtr.Zero, out list));
                try
                {
                    var count = Marshal.ReadInt32(list, 0);
                    var interfaces = new WlanInterface[count];
                    for (var i = 0; i < count; i++)
                    {
                        var info = new IntPtr(list.ToInt64() + WlanInterfaceInfoOffset + i * WlanInterfaceInfoSize);
                        // A new object holding only the Guid is made for each interface on every
                        // read, whereas ManagedWifi reuses one object per interface Guid and fills
                        // in the rest of the interface info.
                        interfaces[i] = new WlanInterface(this, (Guid)Marshal.PtrToStructure(info, typeof(Guid)));
                    }
                    return interfaces;
                }
                finally
                {
                    WlanApi.WlanFreeMemory(list);
                }
            }
        }

        internal static void ThrowOnError(uint error)
        {
            if (error != 0)
            {
                throw new Win32Exception((int)error);
            }
        }

        public class WlanInterface
        {
            private const int BssEntryOffset = 8;
            private const int BssEntrySize = 360;
            private const int SsidBytesOffset = 4;
            private const int LinkQualityOffset = 60;
            private const int Dot11BssTypeAny = 3;

            private readonly WlanClient _client;
            private Guid _interfaceGuid;

            internal WlanInterface(WlanClient client, Guid interfaceGuid)
            {
                _client = client;
                _interfaceGuid = interfaceGuid;
            }

            public Wlan.WlanBssEntry[] GetNetworkBssList()
            {
                IntPtr list;
                ThrowOnError(WlanApi.WlanGetNetworkBssList(_client._clientHandle, ref _interfaceGuid, IntPtr.Zero,
                    Dot11BssTypeAny, false, IntPtr.Zero, out list));
                try
                {
                    var count = Marshal.ReadInt32(list, 4);
                    var entries = new List<Wlan.WlanBssEntry>(count);
                    for (var i = 0; i < count; i++)
                    {
                        var entry = new IntPtr(list.ToInt64() + BssEntryOffset + i * BssEntrySize);
                        // The SSID array is exactly the reported length, whereas ManagedWifi's
                        // Dot11Ssid has a fixed 32-byte array plus a separate SSIDLength field.
                        var ssid = new byte[Marshal.ReadInt32(entry, 0)];
                        Marshal.Copy(new IntPtr(entry.ToInt64() + SsidBytesOffset), ssid, 0, ssid.Length);
                        // Only the SSID and the link quality are filled; the library's entry has
                        // many more fields.
                        entries.Add(new Wlan.WlanBssEntry
                        {
                            dot11Ssid = new Wlan.Dot11Ssid { SSID = ssid },
                            linkQuality = (uint)Marshal.ReadInt32(entry, LinkQualityOffset)
                        });
                    }
                    return entries.ToArray();
                }
                finally
                {
                    WlanApi.WlanFreeMemory(list);
                }
            }
        }
    }
}
