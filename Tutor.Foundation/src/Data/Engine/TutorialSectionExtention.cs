/*
 * Converts section and keynote messages into wrapper objects, and edits a section's ordered page
 * list in place, matching pages by id.
 */
using System.Collections.Generic;
using System.Linq;
using Tutor.Foundation.Proto.TutorProto;

namespace Tutor.Foundation.Data.Engine
{
    internal static class TutorialSectionExtention
    {
        public static IEnumerable<TutorialPage> GetPages(this SectionProto section)
        {
            // ToList builds the wrappers once per call instead of once per enumeration of the
            // result.
            return section.Page.Select(proto => new TutorialPage() { ProtoData = proto }).ToList();
        }

        public static void UpdatePage(this SectionProto section, PageProto page)
        {
            // Replaces the first page with a matching id and keeps its position; if no id matches,
            // the list is left unchanged.
            for (int i = 0; i < section.Page.Count; i++)
            {
                if (section.Page[i].Id == page.Id)
                {
                    section.Page.RemoveAt(i);
                    section.Page.Insert(i, page);
                    return;
                }
            }
        }

        public static IList<TutorialSection> GetSections(this KeynoteInfoProto keynote)
        {
            // Returns a new list holding one section wrapper per keynote section entry, in the
            // same order.
            return keynote.Section.Select(proto => new TutorialSection() { ProtoData = proto }).ToList();
        }

        public static void InsertPageAfter(this TutorialSection section, TutorialPage page, int afterPageId)
        {
            // Example: pages with ids [3, 8, 4] and afterPageId 8 give [3, 8, new, 4]. An id that
            // matches no page inserts nothing.
            for (int i = 0; i < section.ProtoData.Page.Count; i++)
            {
                if (section.ProtoData.Page[i].Id == afterPageId)
                {
                    section.ProtoData.Page.Insert(i + 1, page.ProtoData);
                    return;
                }
            }
        }
    }
}
