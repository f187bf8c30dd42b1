/*
 * Reasons a replay mark can fail, each with the message shown to the user in its Description.
 */
using System.ComponentModel;

namespace Tutor.Student.MVVM.Interface
{
    public enum ReplayMarkError
    {
        [Description("标记失败，请稍后重试")]
        Failed = 0,

        [Description("不要过度频繁地标记哟~")]
        Throttled = 1,

        [Description("上课后才可以使用标记~")]
        ClassNotStarted = 2
    }
}
