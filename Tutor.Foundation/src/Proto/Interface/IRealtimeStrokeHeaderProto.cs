/*
 * Header fields for a live stroke: page, user, pen colour and an int type.
 */
namespace Tutor.Foundation.Proto.Interface
{
    public interface IRealtimeStrokeHeaderProto
    {
        int CurrentPageId { get; }
        int UserId { get; }
        int PenColor { get; }
        int Type { get; }
    }
}
