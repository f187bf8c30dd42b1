/*
 * Read-only lasso state contract: an availability flag plus the list of points.
 */
using System.Collections.Generic;

namespace Tutor.Foundation.Proto.CommonProto
{
    using Tutor.Foundation.Proto.Interface;
    using ProtoBuf;

    public interface ILassoStateProto
    {
        bool Available { get; }

        List<IPointProto> Point { get; }
    }
}
