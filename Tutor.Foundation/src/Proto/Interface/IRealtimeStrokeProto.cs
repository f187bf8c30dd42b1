/*
 * Body of a live stroke, holding only its list of pen points.
 */
using System.Collections.Generic;

namespace Tutor.Foundation.Proto.Interface
{
    public interface IRealtimeStrokeProto
    {
        List<IPointProto> PenPoint { get; }
    }
}
