/*
 * Exposes a single read-write IsBaned flag that implementers hold and report.
 */
namespace Tutor.Student.MVVM.Interface
{
    public interface ILessonLiveAssistProvider
    {
        bool IsBaned { get; set; }
    }
}
