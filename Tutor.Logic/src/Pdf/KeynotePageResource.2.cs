/*
 * Keynote page merged with details from its section, used as an entry for saving thumbnails. Page
 * fields are copied in the constructor and are read-only afterward, except Id and LargeThumbnail.
 * The WidgetConfig list is shared with the source page, not cloned.
 */
using System.Collections.Generic;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Proto.Interface;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Foundation.Const;


namespace Tutor.Logic.Pdf
{
    public class KeynotePageResource : IPageProto
    {

        public int Id { get; set; }

        public int Type { get; }

        public string ResourceId { get; }

        public int ResourceIndex { get; }

        public SectionType SectionType { get; }

        public QuestionRole QuestionRole { get; }

        public bool LargeThumbnail { get; set; }

        public List<WidgetConfigProto> WidgetConfig { get; }

        public KeynotePageResource(IPageProto page, ISectionProto section)
        {
            Id = page.Id;
            Type = page.Type;
            ResourceId = page.ResourceId;
            ResourceIndex = page.ResourceIndex;
            WidgetConfig = page.WidgetConfig;

            // Cast straight from section.Type, so a null section throws here.
            SectionType = (SectionType)section.Type;
            // QuestionRole is taken only when section is a SectionProto with a non-null role;
            // otherwise it keeps its default value.
            var questionRole = (section as SectionProto)?.QuestionRole;
            if (questionRole != null)
                QuestionRole = (QuestionRole)questionRole;

            // Roleplaying casting and evaluation sections get large thumbnails; every other
            // section type gets false.
            LargeThumbnail = SectionType == SectionType.RoleplayingCasting || SectionType == SectionType.RoleplayingEvaluation;
        }
    }
}
