// Stand-in for the outside library ManagedWifi (namespace NativeWifi): only the members this project calls.
namespace NativeWifi
{
    public static class Wlan
    {
        public struct Dot11Ssid
        {
            public byte[] SSID;
        }

        public struct WlanBssEntry
        {
            public Dot11Ssid dot11Ssid;

            /// <summary>
            /// Link quality from 0 to 100.
            /// </summary>
            public uint linkQuality;
        }
    }
}
