/*
 * Marks a page that plays a room (live or replay).
 */
namespace Tutor.Student.MVVM.Interface
{
    public interface IPlayPageCommonService
    {
    }
}
