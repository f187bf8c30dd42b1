/*
 * Flattens one section's subtree depth-first into either its pages or its descendant sections,
 * without touching any keynote cache.
 */
using System.Collections.Generic;
using System.Linq;

namespace Tutor.Foundation.Proto.Interface
{
    public static class SectionProtoExtension
    {
        public static IEnumerable<IPageProto> GetPages(this ISectionProto sectionProto)
        {
            var result = new List<IPageProto>();
            var pages = sectionProto.PageCopy;
            if (pages.Any())
            {
                // The section's own pages come before the pages of its subsections.
                result.AddRange(pages.ToList());
            }

            // A null SubsectionCopy ends the recursion, so a leaf contributes only its own pages.
            if (sectionProto.SubsectionCopy != null)
            {
                foreach (var it in sectionProto.SubsectionCopy)
                {
                    var current = GetPages(it);
                    result.AddRange(current);
                }
            }
            
            return result;
        }

        /// <summary>
        /// Pre-order over all descendants, leaving out the section itself. For S with child C,
        /// grandchild G and great-grandchild H, the result is [C, G, H].
        /// </summary>
        public static IEnumerable<ISectionProto> GetAllSubSections(this ISectionProto sectionProto)
        {
            var result = new List<ISectionProto>();
            if (sectionProto.SubsectionCopy == null)
            {
                return result;
            }
            foreach (var iterator in sectionProto.SubsectionCopy)
            {
                result.Add(iterator);
                if (iterator.SubsectionCopy != null&& iterator.SubsectionCopy.Any())
                {
                    foreach (var it in iterator.SubsectionCopy)
                    {
                        result.Add(it);
                        result.AddRange(it.GetAllSubSections());
                    }
                }
                
            }

            return result;
        }
    }
}
