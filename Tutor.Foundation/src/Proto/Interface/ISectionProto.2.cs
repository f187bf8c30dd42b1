/*
 * Section tree node with id, type code, option count, name, its pages and its subsections.
 * InsertPageAfter and InsertSubSection take IInsertPageAfterProto and IInsertSectionProto requests
 * and each return a bool.
 */
namespace Tutor.Foundation.Proto.Interface
{
    using System;
    using System.Collections.Generic;

    public interface ISectionProto
    {
        int Id { get; }

        int Type { get; }

        int OptionCount { get; }

        string Name { get; }

        List<IPageProto> PageCopy { get; }

        List<ISectionProto> SubsectionCopy { get; }

        bool InsertPageAfter(IInsertPageAfterProto proto);
        bool InsertSubSection(IInsertSectionProto proto);
    }
}
