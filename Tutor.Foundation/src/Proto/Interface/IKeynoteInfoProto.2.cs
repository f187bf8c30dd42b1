/*
 * Keynote layout with a settable Id, read-only lists of sections and pages, and a map from integer
 * keys, named as page ids, to sections.
 */
namespace Tutor.Foundation.Proto.Interface
{
    using System.Collections.Generic;

    public interface IKeynoteInfoProto
    {
        int Id { get; set; }

        List<ISectionProto> SectionCopy { get; }

        Dictionary<int, ISectionProto> PageToSections { get; }

        List<IPageProto> PagesCopy { get; }
    }
}
