/*
 * Declares how an environment exposes per-org widget feature versions, replaces them, or merges
 * extra versions into one org, plus the widget tool kinds.
 */
using System.Collections.Generic;
using Tutor.Foundation.Proto.Engine;
using Tutor.Foundation.Proto.Interface;

namespace Tutor.Foundation.Service;

public interface IWidgetFeatureAware
{
    public List<WidgetFeatureProtocolProto> WidgetFeatureProtocolProto { get; }
    
    /// <summary>
    /// 设置落笔、禁笔功能
    /// </summary>
    /// <param name="proto">机构域：支持的版本号</param>
    public void SetWidgetFeature(IEnumerable<WidgetFeatureProtocolProto> proto);
    
    /// <summary>
    /// When callers omit it, overrideSupportedFeatureVersion is 1.
    /// </summary>
    public void AddExtraWidgetFeatureVersion(int orgId, IEnumerable<int> extraSupportedVersions,
        int overrideSupportedFeatureVersion = 1);
}

public enum WidgetFeatureEnum
{
    Pen = 1,
    Erase = 2,
    Lasso = 3,
}
