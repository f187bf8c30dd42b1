/*
 * Wraps a section proto of the keynote tree and, through the LectureSectionExtention helpers,
 * flattens its pages and descendant sections into lists of new wrapper objects. Page lists are
 * copies built field by field, while section lists wrap the existing section protos, so edits to a
 * returned section reach the tree but edits to a returned page do not. InsertPageAfter splices a
 * page's own proto into a section's page list next to a given page Id.
 */
using System.Collections.Generic;
using System.Linq;
using Tutor.Foundation.Proto.LargeProto;

namespace Tutor.Foundation.Data.Engine
{
    public class LectureSection
    {
        public SectionProto ProtoData { get; set; }

        public int Type
        {
            get
            {
                return ProtoData.Type;
            }
            set
            {
                ProtoData.Type = value;
            }
        }

        /// <summary>
        /// Includes the pages of every descendant section, not just this section's own pages;
        /// returns null only when ProtoData is null.
        /// </summary>
        public IEnumerable<LecturePage> Pages
        {
            get
            {
                if (ProtoData == null)
                {
                    return null;
                }
                return LectureSectionExtention.GetPages(this.ProtoData);
            }
            // The value must be an IList or the cast throws; the pages replace the section's own
            // pages.
            set
            {
                var list = (IList<LecturePage>)value;
                var protos = list.Select(page => page.ProtoData).ToList();
                this.ProtoData.Page.Clear();
                this.ProtoData.Page.AddRange(protos);
            }
        }

        public IEnumerable<LectureSection> Sections
        {
            get
            {
                if(ProtoData == null)
                {
                    return null;
                }
                return LectureSectionExtention.GetAllSubSections(this.ProtoData);
            }
            // Appends to the existing subsections instead of replacing them, unlike the Pages
            // setter; the value must be an IList or the cast throws.
            set
            {
                var list = (IList<LectureSection>)value;
                this.ProtoData.Subsection.AddRange(list.Select(section => section.ProtoData));
            }
        }

        public string ImageId
        {
            get
            {
                return ProtoData.ImageId;
            }
            set
            {
                ProtoData.ImageId = value;
            }
        }

        public int KeyPointId
        {
            get
            {
                return ProtoData.KeypointId;
            }
            set
            {
                ProtoData.KeypointId = value;
            }
        }

        public int QuestionRole
        {
            get
            {
                return ProtoData.QuestionRole;
            }
            set
            {
                ProtoData.QuestionRole = value;
            }
        }

        public int QuestionId
        {
            get
            {
                return ProtoData.QuestionId;
            }
            set
            {
                ProtoData.QuestionId = value;
            }
        }

        public string ResourceId
        {
            get
            {
                return ProtoData.ResourceId;
            }
            set
            {
                ProtoData.ResourceId = value;
            }
        }
    }

    static class LectureSectionExtention
    {
        /// <summary>
        /// Collects the section's own pages first and then each subsection's pages recursively; a
        /// section with no pages and no subsections yields an empty list.
        /// </summary>
        public static IEnumerable<LecturePage> GetPages(this SectionProto section)
        {
            var pages = new List<LecturePage>();
            var list = from page in section.Page
                       select new LecturePage()
                       {
                           Id = page.Id,
                           Type = page.Type,
                           ResourceId = page.ResourceId,
                           ResourceIndex = page.ResourceIndex
                       };

            if (list.Any())
            {
                pages.AddRange(list.ToList());
            }
            if (section.Subsection != null)
            {
                foreach (var subsection in section.Subsection)
                {
                    var subPages = GetPages(subsection);
                    pages.AddRange(subPages);
                }
            }

            return pages;
        }

        /// <summary>
        /// Returns each descendant of proto once, in pre-order, without proto itself: the outer
        /// loop adds a child, the inner loop adds each grandchild, and the recursive call adds that
        /// grandchild's descendants. For a chain A, B, C, D called on A, the result is B, C, D.
        /// </summary>
        public static IList<LectureSection> GetAllSubSections(this SectionProto proto)
        {
            var result = new List<LectureSection>();
            foreach (var sectionProto in proto.Subsection)
            {
                var subsection = new LectureSection 
                { 
                    ProtoData = sectionProto
                };
                result.Add(subsection);
                if (sectionProto.Subsection != null && sectionProto.Subsection.Any())
                {
                    foreach (var subsectionProto in sectionProto.Subsection)
                    {
                        result.Add(new LectureSection { ProtoData = subsectionProto });
                        var subsections = GetAllSubSections(subsectionProto);
                        result.AddRange(subsections);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Inserts right after the first page whose Id is afterPageId; when no page has that Id,
        /// the section is left unchanged.
        /// </summary>
        public static void InsertPageAfter(this SectionProto proto, LecturePage page, int afterPageId)
        {
            for (int i = 0; i < proto.Page.Count; ++i)
            {
                if(proto.Page[i].Id == afterPageId)
                {
                    proto.Page.Insert(i + 1, page.ProtoData);
                    break;
                }
            }
        }
    }
}
