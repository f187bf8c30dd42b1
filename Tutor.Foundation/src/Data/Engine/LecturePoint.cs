/*
 * Wraps a PointProto so X and Y read and write its fields directly; the proto is created on first
 * use, and its getter is private so outside code can only replace it.
 */
using Tutor.Foundation.Proto.CommonProto;

namespace Tutor.Foundation.Data.Engine
{
    public class LecturePoint
    {
        private PointProto _protoData;
        public PointProto ProtoData
        {
            private get
            {
                return _protoData ?? (_protoData = new PointProto());
            }
            set
            {
                _protoData = value;
            }
        }

        public float X
        {
            get { return ProtoData.X; }
            set { ProtoData.X = value; }
        }

        public float Y
        {
            get { return ProtoData.Y; }
            set { ProtoData.Y = value; }
        }
    }
}
