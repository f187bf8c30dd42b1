/*
 * Update carrying a read-only list of sections.
 */
namespace Tutor.Foundation.Proto.Interface
{
    using System.Collections.Generic;

    public interface IUpdateSectionProto
    {
        List<ISectionProto> Section { get; }
    }
}
