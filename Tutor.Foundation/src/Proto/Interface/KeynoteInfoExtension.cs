/*
 * Flattens a keynote's section tree into a page list and a page-to-section lookup, and lists all
 * sections and app sections. FetchPages rebuilds PagesCopy and PageToSections by walking every
 * section depth-first, and InsertPage goes through it so both stay in step after an insert.
 * GetSectionByPageId only reads PageToSections, so it sees only pages present at the last
 * FetchPages call.
 */
using System.Collections.Generic;
using System.Linq;

namespace Tutor.Foundation.Proto.Interface
{
    public static class KeynoteInfoExtension
    {
        /// <summary>
        /// Every top-level section is asked to take the page, and the rebuild runs even when page
        /// is null.
        /// </summary>
        public static void InsertPage(this IKeynoteInfoProto keynoteInfo,IInsertPageAfterProto page)
        {
            if (page != null)
            {
                foreach (var it in keynoteInfo.SectionCopy)
                {
                    it.InsertPageAfter(page);
                }
            }

            FetchPages(keynoteInfo);
        }

        public static void FetchPages(this IKeynoteInfoProto keynoteInfo)
        {
            
            // Both caches are emptied first so that pages removed from the tree do not linger.
            keynoteInfo.PagesCopy.Clear();
            keynoteInfo.PageToSections.Clear();

            foreach (var it in keynoteInfo.SectionCopy)
            {
                keynoteInfo.PagesCopy.AddRange(GetPages(keynoteInfo,it));
            }
        }

        /// <summary>
        /// Returns null for any id the last rebuild did not record.
        /// </summary>
        public static ISectionProto GetSectionByPageId(this IKeynoteInfoProto keynoteInfo,int pageId)
        {
            if (!keynoteInfo.PageToSections.ContainsKey(pageId))
            {
                return null;
            }

            return keynoteInfo.PageToSections[pageId];
        }

        public static IEnumerable<ISectionProto> GetSections(this IKeynoteInfoProto keynoteInfo)
        {
            return GetAllSections(keynoteInfo);
        }

        /// <summary>
        /// Pre-order: each top-level section comes just before its own descendants.
        /// </summary>
        public static List<ISectionProto> GetAllSections(this IKeynoteInfoProto keynoteInfo)
        {
            var result = new List<ISectionProto>();
            foreach (var it in keynoteInfo.SectionCopy)
            {
                result.Add(it);
                result.AddRange(it.GetAllSubSections());
            }

            return result;
        }
        public static List<IAppBoxSection> GetAllAppBoxSection(this IKeynoteInfoProto keynoteInfo)
        {
            var result = new List<IAppBoxSection>();
            var sections = keynoteInfo.GetAllSections();
            foreach (var section in sections)
            {
                var temp = section as IAppBoxSection;
                // Null-conditional lifting makes this false for sections that are not
                // IAppBoxSection, or whose AppUrl is null or empty.
                if (temp?.AppUrl?.Length > 0)
                {
                    result.Add(temp);
                }
            }
            
            return result;
        }

        static IEnumerable<IPageProto> GetPages(this IKeynoteInfoProto keynoteInfo,ISectionProto section)
        {
            var result = new List<IPageProto>();
            var pages = section.PageCopy;
            if (pages.Any())
            {
                result.AddRange(pages.ToList());
                foreach (var page in pages.ToList())
                {
                    // Maps each page to the section that holds it directly, not to its top-level
                    // ancestor. A page id met twice keeps the section visited later.
                    keynoteInfo.PageToSections[page.Id] = section;
                }
            }

            if (section.SubsectionCopy != null)
            {
                foreach (var it in section.SubsectionCopy)
                {
                    var current = GetPages(keynoteInfo,it);
                    result.AddRange(current);
                }
            }


            return result;
        }
    }
}
