/*
 * Inserts a section into a tree of section messages, under the parent named by the request, either
 * first or right after a given sibling.
 */
using Tutor.Foundation.Proto.LargeProto;

namespace Tutor.Foundation.Data.Engine
{
    public static class SectionProtoExtention
    {
        /// <summary>
        /// Returns true once the section is placed; the search walks the tree depth-first from this
        /// node.
        /// </summary>
        public static bool InsertSubSection(this SectionProto proto, InsertSectionProto insertProto)
        {
            // A missing section or a non-positive parent id rejects the request before any search.
            if (insertProto.Section == null || insertProto.ParentId <= 0)
            {
                return false;
            }

            if (insertProto.ParentId == proto.Id)
            {
                // A non-positive previous-sibling id means the new section goes first among the
                // parent's children.
                if (insertProto.PreviousSiblingId <= 0)
                {
                    proto.Subsection.Insert(0, insertProto.Section);
                    return true;
                }

                // Example: the parent's children have ids [7, 9] and the previous sibling is 7, so
                // the section is inserted at index 1, giving [7, new, 9]. If no child matches,
                // nothing is inserted, the search stops here and the method returns false.
                for (int i = 0; i < proto.Subsection.Count; i++)
                {
                    if (proto.Subsection[i].Id == insertProto.PreviousSiblingId)
                    {
                        proto.Subsection.Insert(i + 1, insertProto.Section);
                        return true;
                    }
                }
            }
            else
            {
                bool ret = false;
                // Stops at the first child subtree that accepts the insert, so only one copy is
                // ever added.
                foreach (var subSectionProto in proto.Subsection)
                {
                    ret = subSectionProto.InsertSubSection(insertProto);
                    if (ret)
                    {
                        break;
                    }
                }

                return ret;
            }

            return false;
        }

    }
}
