/*
 * Exposes the FeatureSetProto of currently enabled features, read-only.
 */
using Tutor.Foundation.Proto.Engine;

namespace Tutor.Foundation.Service
{
    /// <summary>
    /// 当前启用的功能集
    /// </summary>
    public interface IFeatureAware
    {
        FeatureSetProto FeatureSetProto { get; }
    }
}
