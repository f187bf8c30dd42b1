/*
 * Marks a live-class page; the main window holds back update checks while one is shown.
 */
namespace Tutor.Logic.View
{
    public interface ILiveLogicPage
    {
    }
}
