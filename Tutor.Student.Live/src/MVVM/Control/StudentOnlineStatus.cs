/*
 * Student presence states in a classroom, each with a display text in its Description attribute.
 */
using System.ComponentModel;
using Tutor.Logic;

namespace Tutor.Student.MVVM.Control
{
    public enum StudentOnlineStatus
    {
        [Description("在教室")]
        Online,
        [Description("后台运行")]
        BackgroundOnline,
        [Description("不在教室")]
        Offline,
    }
}
