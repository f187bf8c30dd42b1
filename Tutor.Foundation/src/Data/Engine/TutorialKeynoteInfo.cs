/*
 * Wraps a tutorial keynote proto whose sections are looked up only at the top level: the section
 * lookups scan each top-level section's pages for the Id and wrap the first section that holds it.
 * The current-page properties go through CurrentSection on every read, so they follow
 * CurrentPageId at once without a cached map. Section updates replace page lists by section Id,
 * and inserting or updating a page is handed to section-level helpers.
 */
using System.Collections.Generic;
using System.Linq;
using Tutor.Foundation.Const;
using Tutor.Foundation.Proto.TutorProto;

namespace Tutor.Foundation.Data.Engine
{
    public class TutorialKeynoteInfo
    {
        private Dictionary<int, TutorialSection> _dictionaryPageToSections;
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
        /// Builds a new wrapper on every call, so two calls for the same page return different
        /// objects around the same proto; returns null when no top-level section holds the page.
        /// </summary>
        public TutorialSection GetSectionByPageId(int pageId)
        {
            foreach (var protoData in this.ProtoData.Section)
            {
                var pageProto = protoData.Page.FirstOrDefault(p => p.Id == pageId);
                if (pageProto != null)
                {
                    return new TutorialSection() { ProtoData = protoData };
                }
            }

            return null;
        }

        public TutorialSection CurrentSection
        {
            get { return GetSectionByPageId(CurrentPageId); }
        }

        /// <summary>
        /// Returns one TutorialPage per page of each top-level section, in order, built around each
        /// page proto; pages of subsections are not read; returns null when ProtoData is null.
        /// </summary>
        public IEnumerable<TutorialPage> GetAllPages()
        {
            if (this.ProtoData == null)
            {
                return null;
            }
            return GetAllPages(this.ProtoData);
        }

        public Dictionary<int, TutorialSection> PageToSections
        {
            get { return _dictionaryPageToSections ?? (_dictionaryPageToSections = new Dictionary<int, TutorialSection>()); }
            set { _dictionaryPageToSections = value; }
        }

        private IList<TutorialPage> GetAllPages(KeynoteInfoProto proto)
        {
            this.PageToSections.Clear();
            var result = new List<TutorialPage>();

            foreach (var section in proto.Section)
            {
                result.AddRange(GetPages(section));
            }

            return result;
        }

        private IEnumerable<TutorialPage> GetPages(SectionProto section)
        {
            var list = from proto in section.Page
                       select new TutorialPage()
                       {
                           ProtoData = proto
                       };

            return list.ToList();
        }

        /// <summary>
        ///获取当前章节
        /// </summary>
        /// <returns></returns>
        public TutorialSection GetCurrentSection()
        {
            return GetSection(CurrentPageId);
        }

        /// <summary>
        ///根据PageId 获取对应章节
        /// </summary>
        /// <param name="pageId"></param>
        /// <returns></returns>
        public TutorialSection GetSection(int pageId)
        {
            foreach (var section in ProtoData.Section)
            {
                foreach (var page in section.Page)
                {
                    if (page.Id == pageId)
                    {
                        return new TutorialSection()
                        {
                            ProtoData = section
                        };
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Replaces only the page list of the first top-level section whose Id matches proto.Id and
        /// keeps its other fields; a proto with no matching Id is ignored.
        /// </summary>
        public void UpdateSection(SectionProto proto)
        {
            for (int i = 0; i < this.ProtoData.Section.Count; i++)
            {
                if (ProtoData.Section[i].Id == proto.Id)
                {
                    ProtoData.Section[i].Page.Clear();
                    ProtoData.Section[i].Page.AddRange(proto.Page);
                    break;
                }
            }
        }

        /// <summary>
        /// Applies the updates in order, so a later proto for the same section Id overrides an
        /// earlier one.
        /// </summary>
        public void UpdateSections(IEnumerable<SectionProto> protos)
        {
            foreach (var item in protos)
            {
                UpdateSection(item);
            }
        }

        /// <summary>
        /// The current page must be in a top-level section: otherwise GetCurrentSection returns
        /// null and the call throws.
        /// </summary>
        public void AddPage(TutorialPage page)
        {
            // 将页面插入到当前页之后，当前页所在章节
            GetCurrentSection().InsertPageAfter(page, CurrentPageId);
        }

        /// <summary>
        /// Finds the section by the incoming page's Id, so the page must already exist in some
        /// top-level section; otherwise section is null and the next line throws.
        /// </summary>
        public void UpatePage(PageProto proto)
        {
            var section = GetSection(proto.Id);

            section.ProtoData.UpdatePage(proto);
        }
    }
}
