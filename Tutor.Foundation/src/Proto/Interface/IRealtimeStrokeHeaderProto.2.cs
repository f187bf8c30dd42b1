/*
 * Header fields for a realtime stroke: page id, pen color, type code and user id.
 */
namespace Tutor.Foundation.Proto.Interface
{
    using System;

    public interface IRealtimeStrokeHeaderProto
    {
        int CurrentPageId { get; }

        int PenColor { get; }

        int Type { get; }

        int UserId { get; }
    }
}
