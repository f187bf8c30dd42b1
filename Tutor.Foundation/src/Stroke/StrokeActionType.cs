/*
 * Stroke message parts: RealTimeHeader 0, RealTimeBody 1 and Stroke 2.
 */
namespace Tutor.Foundation.Stroke
{
    public enum StrokeActionType
    {
        RealTimeBody = 1,
        RealTimeHeader = 0,
        Stroke = 2
    }
}
