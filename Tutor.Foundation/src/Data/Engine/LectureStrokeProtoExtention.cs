/*
 * Reads a StrokeProto's pen or eraser points into new lists of LecturePoint, keeping their order.
 * Each point is copied by X and Y into a LecturePoint with its own new PointProto, so editing the
 * results does not touch the stroke; a stroke with no points gives an empty list, not null.
 */
using System.Collections.Generic;
using System.Linq;
using Tutor.Foundation.Proto.LargeProto;

namespace Tutor.Foundation.Data.Engine
{
    internal static class LectureStrokeProtoExtention
    {
        public static IList<LecturePoint> GetAllPenPoints(this StrokeProto proto)
        {
            var allStrokes = new List<LecturePoint>();

            var points = proto.PenPoint.Select(pointProto => new LecturePoint {X = pointProto.X, Y = pointProto.Y});

            var ps = points as IList<LecturePoint> ?? points.ToList();

            if (ps.Any())
                allStrokes.AddRange(ps.ToList());
            return allStrokes;
        }

        public static IList<LecturePoint> GetAllEraserPoints(this StrokeProto proto)
        {
            var allStrokes = new List<LecturePoint>();

            var points = proto.EraserPoint.Select(pointProto => new LecturePoint { X = pointProto.X, Y = pointProto.Y });

            var ps = points as IList<LecturePoint> ?? points.ToList();

            if (ps.Any())
                allStrokes.AddRange(ps.ToList());

            return allStrokes;
        }
    }
}
