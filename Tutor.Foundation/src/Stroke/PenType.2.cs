/*
 * Pen kinds with explicit codes: Erase 1, Red 2, Green 3, Blue 4; no member is zero.
 */
namespace Tutor.Foundation.Stroke
{
    public enum PenType
    {
        Blue = 4,
        Erase = 1,
        Green = 3,
        Red = 2
    }
}
