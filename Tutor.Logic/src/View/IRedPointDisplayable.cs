/*
 * Implementers show or hide their red point as the flag says.
 */
namespace Tutor.Logic.View
{
    public interface IRedPointDisplayable
    {
        void SetShouldDisplayRedPoint(bool shouldDisplay);
    }
}
