/*
 * Exposes a settable count of steps to go back when navigating.
 */
namespace Tutor.Logic.View
{
    public interface INavigation
    {
        int GoBackSteps { get; set; }
    }
}
