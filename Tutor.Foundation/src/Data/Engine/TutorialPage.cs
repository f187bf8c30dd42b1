/*
 * Wraps a page proto message as a page object whose id, type, resource id and resource index read
 * and write through to that message.
 */
using Tutor.Foundation.Proto.TutorProto;

namespace Tutor.Foundation.Data.Engine
{
    public class TutorialPage
    {
        private PageProto _protoData;

        public PageProto ProtoData
        {
            get
            {
                // Creates an empty message on first read, so a new page can have its properties
                // set without assigning ProtoData first. Assigning null makes the next read create
                // a fresh empty message, which drops any earlier values.
                return _protoData ?? (_protoData = new PageProto());
            }
            set
            {
                _protoData = value;
            }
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
}
