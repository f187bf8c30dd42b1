/*
 * Gives the list of widget feature protocol protos from the engine namespace.
 */
namespace Tutor.Foundation.Service
{
    using System.Collections.Generic;
    using Tutor.Foundation.Proto.Engine;

    public interface IWidgetFeatureAware
    {
        List<WidgetFeatureProtocolProto> WidgetFeatureProtocolProto { get; }
    }
}
