/*
 * Header kinds for live strokes: Defalut is 0, Lasso is 1.
 */
namespace Tutor.Foundation.Stroke
{
    public enum RealTimeStrokeHeaderType
    {
        Defalut = 0,
        Lasso = 1,
    }
}
