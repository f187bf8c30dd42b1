/*
 * Exposes a stroke's type, page, user, pen type and point lists as properties over one StrokeProto
 * held in a backing field. Every accessor goes through ProtoData, so a stroke used without a proto
 * gets an empty one on first access, and later reads and writes go to that same instance. Point
 * getters read through GetAllPenPoints and GetAllEraserPoints, while the point setters append
 * converted copies to the proto's lists.
 */
using System.Collections.Generic;
using System.Linq;
using Tutor.Foundation.Proto.TutorProto;
using PointProto = Tutor.Foundation.Proto.CommonProto.PointProto;

namespace Tutor.Foundation.Data.Engine
{
    /// <summary>
    /// Wraps a StrokeProto, lazily creating it, so the null checks in the point getters are never
    /// true.
    /// </summary>
    public class TutorialStroke
    {
        private StrokeProto _protoData;

        public StrokeProto ProtoData
        {
            get
            {
                // The ?? assignment stores the new proto, so repeated reads return one instance
                // instead of a fresh empty proto each time.
                return _protoData ?? (_protoData = new StrokeProto());
            }
            set
            {
                // Assigning null is allowed; the next read then creates a new empty proto, so
                // earlier values no longer show through this wrapper.
                _protoData = value;
            }
        }

        public int StrokeType
        {
            get
            {
                return ProtoData.StrokeType;
            }
            set
            {
                ProtoData.StrokeType = value;
            }
        }

        public int CurrentPageId
        {
            get
            {
                return ProtoData.CurrentPageId;
            }
            set
            {
                ProtoData.CurrentPageId = value;
            }
        }

        public int UserId
        {
            get
            {
                return ProtoData.UserId;
            }
            set
            {
                ProtoData.UserId = value;
            }
        }

        public int PenType
        {
            get
            {
                return ProtoData.PenType;
            }
            set
            {
                ProtoData.PenType = value;
            }
        }

        /// <summary>
        /// The setter appends copies of the points, not the wrappers; the value must be an IList or
        /// the cast throws.
        /// </summary>
        public IEnumerable<TutorialPoint> PenPoint
        {
            get
            {
                return ProtoData == null ? null : ProtoData.GetAllPenPoints();
            }
            set
            {
                // A null value throws when the loop starts; an empty list leaves the pen points
                // unchanged.
                foreach (var point in (IList<TutorialPoint>)value)
                {
                    // Only X and Y are copied into each new PointProto.
                    PointProto ppp = new PointProto();
                    ppp.X = point.X;
                    ppp.Y = point.Y;
                    ProtoData.PenPoint.Add(ppp);
                }
            }
        }

        public IEnumerable<TutorialPoint> EraserPoint
        {
            get
            {
                return ProtoData == null ? null : ProtoData.GetAllEraserPoints();
            }
            set
            {
                // Appends rather than replaces: assigning twice duplicates the eraser points.
                IList<TutorialPoint> ers = (IList<TutorialPoint>)value;
                List<PointProto> er = ProtoData.EraserPoint;
                // Two input points add two new PointProtos with the same X and Y; a null value
                // makes Select throw.
                er.AddRange(ers.Select(point => new PointProto() { X = point.X, Y = point.Y }));
            }
        }
    }

}
