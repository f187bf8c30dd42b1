/*
 * Marks a live-class page.
 */
namespace Tutor.Student.MVVM.Interface
{
    public interface ILivePage
    {
    }
}
