/*
 * Wraps a section proto message as a section object. Its scalar properties read and write the
 * message fields directly. Pages converts between the message's repeated page entries and page
 * wrappers, using GetPages to read and rebuilding the field when written. ProtoData has no lazy
 * default, so it must be assigned before any property is used; only the Pages getter tolerates its
 * absence, returning null.
 */
using System.Collections.Generic;
using System.Linq;
using Tutor.Foundation.Proto.TutorProto;

namespace Tutor.Foundation.Data.Engine
{
    public class TutorialSection
    {
        public SectionProto ProtoData { get; set; }

        public int Id
        {
            get
            {
                return ProtoData.Id;
            }
            set
            {
                ProtoData.Id = value;
            }
        }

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

        public string Name
        {
            get
            {
                return ProtoData.Name;
            }
            set
            {
                ProtoData.Name = value;
            }
        }

        /// <summary>
        /// The getter returns a new wrapper list on each call. The setter replaces the section's
        /// pages.
        /// </summary>
        public IEnumerable<TutorialPage> Pages
        {
            get
            {
                return ProtoData == null ? null : ProtoData.GetPages();
            }
            set
            {
                // The assigned value must actually be an IList of pages. Any other enumerable type
                // throws InvalidCastException, and a null value makes the Select call throw.
                var ps = (IList<TutorialPage>)value;
                // A page wrapper with no message contributes a newly created empty one, through
                // TutorialPage's lazy getter. The messages are gathered before the field is
                // cleared.
                var protos = ps.Select(page => page.ProtoData).ToList();
                // Clearing and then refilling leaves the section holding exactly the assigned
                // pages' messages, in the order they were given.
                ProtoData.Page.Clear();
                ProtoData.Page.AddRange(protos);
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
}
