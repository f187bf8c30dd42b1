/*
 * Wraps a StrokeProto so stroke fields read and write it directly, creating an empty proto on
 * first use. Point lists cross as copies: the getters build new LecturePoint objects from the
 * proto points, and the setters append new PointProto copies of the given points.
 */
using System.Collections.Generic;
using System.Linq;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Foundation.Proto.CommonProto;

namespace Tutor.Foundation.Data.Engine
{
    public class LectureStroke
    {
        private StrokeProto _protoData;
        public StrokeProto ProtoData
        {
            get
            {
                return _protoData ?? (_protoData = new StrokeProto());
            }
            set
            {
                _protoData = value;
            }
        }
        public int StrokeType
        {
            get { return ProtoData.StrokeType; }
            set { ProtoData.StrokeType = value; }
        }
        public int CurrentPageId
        {
            get { return ProtoData.CurrentPageId; }
            set { ProtoData.CurrentPageId = value; }
        }
        public int UserId
        {
            get { return ProtoData.UserId; }
            set { ProtoData.UserId = value; }
        }
        public int PenType
        {
            get { return ProtoData.PenType; }
            set { ProtoData.PenType = value; }
        }
        public int PenColor
        {
            get { return ProtoData.PenColor; }
            set { ProtoData.PenColor = value; }
        }
        public IEnumerable<LecturePoint> PenPoint
        {
            get
            {
                if (ProtoData == null)
                    return null;


                return ProtoData.GetAllPenPoints();
            }
            set
            {
                // The value must be an IList or the cast throws, and a null value throws too; the
                // new points are added after any already held rather than replacing them.
                var points = (IList<LecturePoint>)value;

                foreach (var lPoint in points)
                {
                    var point = new PointProto { X = lPoint.X, Y = lPoint.Y };
                    ProtoData.PenPoint.Add(point);
                }
            }
        }
        public IEnumerable<LecturePoint> EraserPoint
        {
            get
            {
                if (ProtoData == null)
                    return null;

                return ProtoData.GetAllEraserPoints();
            }
            set
            {
                var points = (IList<LecturePoint>)value;

                var peoPoints = ProtoData.EraserPoint;

                // Copies are built into a list first and then appended one by one to the proto's
                // eraser points, after any already there.
                var list = points.Select(point => new PointProto {X = point.X, Y = point.Y}).ToList();

                foreach (var point in list)
                    peoPoints.Add(point);
            }
        }
    }
}
