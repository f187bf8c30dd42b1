/*
 * Realtime stroke header kinds, Defalut at 0 and Lasso at 1.
 */
namespace Tutor.Foundation.Stroke
{
    public enum RealTimeStrokeHeaderType
    {
        Defalut = 0,
        Lasso = 1
    }
}
