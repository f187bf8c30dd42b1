/*
 * Pen kinds starting at 1: Erase, then Red, Green and Blue. No member is 0.
 */
namespace Tutor.Foundation.Stroke
{
    public enum PenType
    {
        Erase = 1,
        Red = 2,
        Green = 3,
        Blue = 4,
        Ball = 5,
        Student = 6,
        BrushPen = 7,
    }
}
