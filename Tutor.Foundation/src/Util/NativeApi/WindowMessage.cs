/*
 * Window message numbers the project's window procedures check.
 */
namespace Tutor.Foundation.NativeApi
{
    public enum WindowMessage
    {
        WM_SYSCOMMAND = 0x0112,
        WM_DEVICECHANGE = 0x0219
    }
}
