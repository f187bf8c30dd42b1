/*
 * Room kinds that can be simulated: tutorial, large or small.
 */
namespace Tutor.Student.MVVM.Model
{
    public enum SimulateRoomType
    {
        Tutorial,
        Large,
        Small
    }
}
