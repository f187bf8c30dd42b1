/*
 * Declares two calls that switch the drawing pen to blue or red.
 */
namespace Tutor.Student.MVVM.Interface
{
    public interface ICanvasProvider
    {
        void SetBluePen();
        void SetRedPen();
    }
}
