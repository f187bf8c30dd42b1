/*
 * Wraps a point proto message, exposing its X and Y floats as properties that read and write
 * through to that message.
 */
using Tutor.Foundation.Proto.TutorProto;

namespace Tutor.Foundation.Data.Engine
{
    public class TutorialPoint
    {
        private PointProto _protoData;

        public PointProto ProtoData
        {
            // The getter is private, so outside code can assign a message but cannot read it back.
            // When no message is set, an empty one is created on first use.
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
            get
            {
                return ProtoData.X;
            }
            set
            {
                ProtoData.X = value;
            }
        }

        public float Y
        {
            get
            {
                return ProtoData.Y;
            }
            set
            {
                ProtoData.Y = value;
            }
        }
    }
}
