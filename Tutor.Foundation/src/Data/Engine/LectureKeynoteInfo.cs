/*
 * Keeps a keynote proto whose sections form a tree, with each section holding pages and
 * subsections, and inserts sections and pages at positions given by Ids. Sections and pages are
 * found by walking the tree depth-first, and ref flags stop the walk after the first match. The
 * page-to-section map used by CurrentSection and GetSectionByPageId is filled only by GetAllPages.
 * GetAllPages must therefore run after each change to the tree, or those lookups return null or an
 * outdated section.
 */
using System.Collections.Generic;
using System.Linq;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Foundation.Const;

namespace Tutor.Foundation.Data.Engine
{
    public class LectureKeynoteInfo
    {
        /// <summary>
        /// Maps a page Id to a wrapper around the section that directly holds that page;
        /// GetAllPages rebuilds it from scratch, and the empty dictionary is created on the first
        /// read of PageToSections.
        /// </summary>
        private Dictionary<int, LectureSection> _dictionaryPageToSections;

        public KeynoteInfoProto ProtoData { get; set; }

        public int Id
        {
            get { return ProtoData.Id; }
            set { ProtoData.Id = value; }
        }

        public int CurrentPageId
        {
            get { return ProtoData.CurrentPageId; }
            set { ProtoData.CurrentPageId = value; }
        }

        /// <summary>
        /// Places section under parentId, right after the child previousSiblingId; -1 means top
        /// level for parentId and first position for previousSiblingId. Nothing is inserted when a
        /// section with the same Id already exists anywhere in the tree, or when the parent or
        /// sibling Id is not found.
        /// </summary>
        public void InsertSection(int parentId, int previousSiblingId, SectionProto section)
        {
            if (HasSection(section))
            {
                return;
            }
            if (-1 == parentId)
            {
                if (-1 == previousSiblingId)
                {
                    //当parentId = -1，　previousSiblingId = -1， 插入为第一个子节点
                    this.ProtoData.Section.Insert(0, section);
                    return;
                }

                //当parentId = -1，　previousSiblingId != -1， 插入为后继节点
                for (int index = 0; index < ProtoData.Section.Count; ++index )
                {
                    if (ProtoData.Section[index].Id == previousSiblingId)
                    {
                        // index + 1 puts the new section directly after its sibling; for example,
                        // top-level Ids [3, 7, 9] with previousSiblingId 7 become [3, 7, new, 9].
                        this.ProtoData.Section.Insert(index + 1, section);
                        break;
                    }
                }
                return;
            }

            //当parentId != -1，　previousSiblingId = -1 时，插入为parentId节点的第一个子节点
            //当parentId != -1，　previousSiblingId != -1 时，插入为parentId节点的第index + 1个子节点
            bool hasInsert = false;
            // The !hasInsert condition ends the top-level loop once a branch below has inserted,
            // so the section is added at most once.
            for (int index = 0; index < ProtoData.Section.Count && !hasInsert; ++index)
            {
                InsertSectionRecurse(parentId, previousSiblingId, section, this.ProtoData.Section[index], ref hasInsert);
            }
        }

        /// <summary>
        /// When the parent is found but has no child previousSiblingId, this returns without
        /// searching that parent's subtree further and hasInsert stays false, so the caller's loops
        /// keep looking in later branches.
        /// </summary>
        private void InsertSectionRecurse(int parentId, int previousSiblingId, SectionProto section, SectionProto targetSection, ref bool hasInsert)
        {
            if (targetSection.Id == parentId)
            {
                if (-1 == previousSiblingId)
                {
                    targetSection.Subsection.Insert(0, section);
                    hasInsert = true;
                    return;
                }
                for (int index = 0; index < targetSection.Subsection.Count; ++index)
                {
                    if(targetSection.Subsection[index].Id == previousSiblingId)
                    {
                        hasInsert = true;
                        targetSection.Subsection.Insert(index + 1, section);
                        break;
                    }
                }
                return;
            }

            for (int index = 0; index < targetSection.Subsection.Count; ++index )
            {
                InsertSectionRecurse(parentId, previousSiblingId, section, targetSection.Subsection[index], ref hasInsert);
                if (hasInsert)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Reports a section present when its Id matches a top-level section or any of that
        /// section's descendants.
        /// </summary>
        private bool HasSection(SectionProto seciton)
        {
            bool has = false;
            foreach (var sectionProto in ProtoData.Section)
            {
                HasSectionRecurse(seciton, sectionProto, ref has);
                if (has)
                {
                    break;
                }
            }
            return has;
        }

        /// <summary>
        /// Searches the whole subtree below targetSection for a matching Id.
        /// </summary>
        private void HasSectionRecurse(SectionProto section, SectionProto targetSection, ref bool has)
        {
            //找到章节
            if (section.Id == targetSection.Id)
            {
                has = true;
                return;
            }

            //是child章节
            foreach (var sec in targetSection.Subsection)
            {
                HasSectionRecurse(section, sec, ref has);
                if (has)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Inserts page right after the page with Id CurrentPageId in every leaf section that holds
        /// that page; pages held directly by a section with subsections are not searched, and the
        /// page's own proto is inserted, not a copy.
        /// </summary>
        public void AddPage(LecturePage page)
        {
            var sectionCount = this.ProtoData.Section.Count;
            for (int i = 0; i < sectionCount; ++i)
            {
                var newSection = this.ProtoData.Section[i];
                this.AddPageRecurese(ref newSection, page);
            }
        }

        private void AddPageRecurese(ref SectionProto section, LecturePage page)
        {
            var subSectionCount = section.Subsection.Count;
            if (subSectionCount > 0)
            {
                for(int i = 0; i < subSectionCount; ++ i)
                {
                    var newSection = section.Subsection[i];
                    this.AddPageRecurese(ref newSection, page);
                }
            }
            else  //是叶子节点， 包括所有子节点都获取完后继续运行
            {
                section.InsertPageAfter(page, this.CurrentPageId);
            }
        }

        /// <summary>
        /// 获得当前页对应的Section类型,所谓是练习，作业还是课文
        /// </summary>
        public SectionType CurrentSectionType
        {
            get
            {
                var currentSection = this.CurrentSection;
                if (currentSection != null)
                {
                    return (SectionType)currentSection.Type;
                }
                return SectionType.None;
            }
        }

        /// <summary>
        /// 当前页面的也是习题时，获得当前习题的ID
        /// </summary>
        public int CurrentQuestionId
        {
            get
            {
                var currentSection = this.CurrentSection;
                if (currentSection != null)
                {
                    return currentSection.QuestionId;
                }
                // -1 also comes back when the page is not yet in PageToSections, for instance
                // before GetAllPages has run.
                return -1;
            }
        }

        /// <summary>
        /// 当前页面的也是习题时，获得当前习题的角色，如老师出题还是转述
        /// </summary>
        public QuestionRole CurrentQuestionRole
        {
            get
            {
                var currentSection = this.CurrentSection;
                if (currentSection != null)
                {
                    return (QuestionRole)currentSection.QuestionRole;
                }
                return QuestionRole.QuestionUnknown;
            }
        }

        /// <summary>
        /// Looks only in PageToSections, never in the proto tree, so the result reflects the tree
        /// as of the last GetAllPages call.
        /// </summary>
        public LectureSection GetSectionByPageId(int pageId)
        {
            if (!PageToSections.ContainsKey(pageId))
            {
                return null;
            }

            return PageToSections[pageId];
        }

        public LectureSection CurrentSection
        {
            get
            {
                return GetSectionByPageId(CurrentPageId);
            }
        }

        /// <summary>
        /// Returns every page of the tree as new LecturePage objects and, as a side effect,
        /// rebuilds PageToSections; returns null when ProtoData is null.
        /// </summary>
        public IEnumerable<LecturePage> GetAllPages()
        {
            if (this.ProtoData == null)
            {
                return null;
            }
            return GetAllPages(this.ProtoData);
        }

        public Dictionary<int, LectureSection> PageToSections
        {
            get
            {
                return _dictionaryPageToSections ??
                       (_dictionaryPageToSections = new Dictionary<int, LectureSection>());
            }
            set { _dictionaryPageToSections = value; }
        }

        private IList<LecturePage> GetAllPages(KeynoteInfoProto proto)
        {
            this.PageToSections.Clear();
            var result = new List<LecturePage>();

            foreach (var section in proto.Section)
            {
                result.AddRange(GetPages(section));
            }

            return result;
        }

        private IEnumerable<LecturePage> GetPages(SectionProto section)
        {
            List<LecturePage> pages = new List<LecturePage>();
            // Each LecturePage creates its own PageProto and copies the four fields into it, so
            // editing a returned page leaves the keynote proto unchanged. The query is deferred,
            // so Any and each ToList build new objects.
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

                foreach (var lecturePage in list.ToList())
                {
                    var sec = new LectureSection();
                    sec.ProtoData = section;
                    // Assigning through the indexer overwrites, so when two pages share an Id, the
                    // section visited later in the walk wins.
                    this.PageToSections[lecturePage.Id] = sec;
                }
            }
            if (section.Subsection == null)
            {
                return pages;
            }
            else
            {
                // Subsection pages come after the section's own pages: a section with pages [1, 2]
                // and a subsection with page [3] yields 1, 2, 3.
                foreach (var subsection in section.Subsection)
                {
                    var subPages = GetPages(subsection);
                    pages.AddRange(subPages);
                }
            }

            return pages;
        }

        /// <summary>
        /// Lists each top-level section followed by all its descendants from
        /// LectureSection.Sections, in pre-order; throws when ProtoData is null, unlike
        /// GetAllPages.
        /// </summary>
        public IEnumerable<LectureSection> GetSections()
        {
            var result = new List<LectureSection>();

            foreach(var section in ProtoData.Section)
            {
                var sec = new LectureSection()
                    {
                       ProtoData = section
                    };
                result.Add(sec);
                result.AddRange(sec.Sections);
            }
            return result;
        }
    }

}
