/*
 * Holds one slide page's fields, copied from its page description, together with facts taken from
 * its section, which the thumbnail code reads to pick sizes.
 */
using System;
using System.Collections.Generic;
using Amib.Threading;
using Tutor.Foundation.Const;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Proto.Interface;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Foundation.ThreadManager;

namespace Tutor.Logic.Pdf
{
    public class KeynotePageResource : IPageProto
    {
        public int Id { get; set; }

        public int Type { get; set; }

        public string ResourceId { get; set; }

        public int ResourceIndex { get; set; }

        public SectionType SectionType { get;  }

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

            SectionType = (SectionType)section.Type;

            // QuestionRole is filled only when the section is a SectionProto with a role value;
            // otherwise it keeps its default.
            var questionRole = (section as SectionProto)?.QuestionRole;
            if (questionRole != null)
            {
                QuestionRole = (QuestionRole) questionRole.Value;
            }

            // Ask and Introduce sections get large thumbnails as well as small ones when
            // thumbnails are saved.
            var largeThumbnail = SectionType == SectionType.Ask || SectionType == SectionType.Introduce;
            LargeThumbnail = largeThumbnail;
        }
    }
}
