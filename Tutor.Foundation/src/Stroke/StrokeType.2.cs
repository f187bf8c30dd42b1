/*
 * Stroke operation codes from Pen at 1 to Lasso at 7; no member is zero.
 */
namespace Tutor.Foundation.Stroke
{
    public enum StrokeType
    {
        CleanScreen = 3,
        Erase = 2,
        EraseStroke = 6,
        Lasso = 7,
        Pen = 1,
        Redo = 5,
        Undo = 4
    }
}
