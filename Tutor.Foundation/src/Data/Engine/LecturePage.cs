/*
 * Wraps a page proto with pass-through properties and supplies an equality comparer under which
 * two page wrappers are equal only when they are the same object.
 */
using Tutor.Foundation.Proto.LargeProto;

namespace Tutor.Foundation.Data.Engine
{
    public class LecturePage
    {
        private PageProto _protoData;
        public PageProto ProtoData
        {
            // Created on first access, so an object initializer that sets Id, Type and the
            // resource fields fills a fresh proto instead of throwing.
            get { return _protoData ?? (_protoData = new PageProto()); }
            set { _protoData = value; }
        }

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

        public int ResourceIndex
        {
            get
            {
                return ProtoData.ResourceIndex;
            }
            set
            {
                ProtoData.ResourceIndex = value;
            }
        }
    }

    /// <summary>
    /// With reference equality, two wrappers copied from the same page with equal Ids are still
    /// different keys; GetHashCode throws for a null page.
    /// </summary>
    public class LecturePageComparer : System.Collections.Generic.IEqualityComparer<LecturePage>
    {
        public bool Equals(LecturePage x, LecturePage y)
        {
            return ReferenceEquals(x, y);
        }

        public int GetHashCode(LecturePage page)
        {
            return page.GetHashCode();
        }
    }
}
