/*
 * Exposes the FeatureSetProto from the engine proto namespace.
 */
namespace Tutor.Foundation.Service
{
    using Tutor.Foundation.Proto.Engine;

    public interface IFeatureAware
    {
        FeatureSetProto FeatureSetProto { get; }
    }
}
