/*
 * Stroke record: pen points, stroke type code, page id, pen type and color, a displacement vector,
 * and related stroke ids. StrokeId is paired with a StrokeIdSpecified flag.
 */
namespace Tutor.Foundation.Proto.Interface
{
    using System.Collections.Generic;
    using Tutor.Foundation.Proto.CommonProto;

    public interface IStrokeProto
    {
        List<IPointProto> PenPoint { get; }

        int StrokeType { get; }

        int CurrentPageId { get; }

        List<long> RelatedStrokeId { get; }

        bool StrokeIdSpecified { get; }

        long StrokeId { get; }

        int PenType { get; }

        int PenColor { get; }

        VectorProto Displacement { get; }
    }
}
