/*
 * Section update message carrying a read-only list of sections.
 */
using System.Collections.Generic;

namespace Tutor.Foundation.Proto.Interface
{
    /// <summary>
    /// 更新小节
    /// </summary>
    public interface IUpdateSectionProto
    {
        List<ISectionProto> Section { get; }
    }
}
