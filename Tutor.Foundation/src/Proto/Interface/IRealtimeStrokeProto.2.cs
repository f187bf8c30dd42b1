/*
 * Realtime stroke body: only the list of pen points.
 */
namespace Tutor.Foundation.Proto.Interface
{
    using System.Collections.Generic;

    public interface IRealtimeStrokeProto
    {
        List<IPointProto> PenPoint { get; }
    }
}
