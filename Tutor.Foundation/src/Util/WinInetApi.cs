/*
 * P/Invoke to WinINet's InternetGetConnectedState, which returns whether the machine reports a
 * connection and sets dwFlag to a bit mask of the constants here; dwReserved must be 0.
 */
using System.Runtime.InteropServices;

namespace Tutor.Foundation.Util
{
    static class WinInetApi
    {
        public const int INTERNET_CONNECTION_MODEM = 1;

        public const int INTERNET_CONNECTION_LAN = 2;

        public const int INTERNET_CONNECTION_PROXY = 4;

        public const int INTERNET_CONNECTION_MODEM_BUSY  = 8;

        [DllImport("winInet.dll", EntryPoint = "InternetGetConnectedState", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool InternetGetConnectedState(ref int dwFlag, int dwReserved);
    }
}
