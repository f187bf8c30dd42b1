/*
 * Read-only list of WidgetFeatureProtocolProto entries. IFeatureAware holds the single
 * FeatureSetProto.
 */
using System.Collections.Generic;
using Tutor.Foundation.Proto.Engine;

namespace Tutor.Foundation.Service
{
    public interface IWidgetFeatureAware
    {
        List<WidgetFeatureProtocolProto> WidgetFeatureProtocolProto { get; }
    }
}
