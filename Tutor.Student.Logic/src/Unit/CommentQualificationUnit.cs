/*
 * Declares the comment-qualification unit with only its UnitId and a receipt key taken from
 * Kernel32Api.GetPerformanceCounter, and no request or callbacks of its own.
 */
using Tutor.Foundation.NativeApi;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.ThreadTask;
using Tutor.Logic.Unit;

namespace Tutor.Student.Logic.Unit
{
    public class CommentQualificationUnit : BaseLogicUnit
    {
        public static readonly long CommentQualificationReceipt = Kernel32Api.GetPerformanceCounter();

        public CommentQualificationUnit()
        {
            UnitId = Tutor.Logic.Unit.UnitId.CommentQualificationUnit;
        }
    }
}
