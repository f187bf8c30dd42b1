/*
 * The client editions; the value is the product id and the Description is the app type.
 */
using System.ComponentModel;

namespace Tutor.Foundation.Const
{
    public enum Product
    {
        [Description("test")]
        Test = 0,

        [Description("admin")]
        TutorAdminWpf = Util.Const.AdminWPF,

        [Description("student")]
        TutorStudentWpf = Util.Const.StudentWPF,

        [Description("teacher")]
        TutorTeacherWpf = Util.Const.TeacherWPF
    }
}
