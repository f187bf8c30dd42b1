/* What pen input on the drawing board does: draw ink, or draw a lasso that selects strokes. */
namespace Tutor.UI.Canvas
{
    public enum InkMode
    {
        Ink,
        Select
    }
}
