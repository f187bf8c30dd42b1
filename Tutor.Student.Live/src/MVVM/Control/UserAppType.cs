/* Where a student is online, as shown on the mentor's statistics ("[iPad 在线]"). */
using System.ComponentModel;

namespace Tutor.Student.MVVM.Control
{
    public enum UserAppType
    {
        Unknown,
        Offline,
        // The device kinds a student can be online from.
        [Description("电脑")]
        Pc,
        [Description("iPad")]
        Pad,
        [Description("手机")]
        Phone,
    }
}
