/*
 * Converts a stroke proto's pen points or eraser points into a new list of TutorialPoint carrying
 * each point's X and Y, in the proto's order; the two methods differ only in which list they read.
 */
using System.Collections.Generic;
using System.Linq;
using Tutor.Foundation.Proto.TutorProto;

namespace Tutor.Foundation.Data.Engine
{
    internal static class TutorialStrokeProtoExtention
    {
        public static IList<TutorialPoint> GetAllPenPoints(this StrokeProto proto)
        {
            var result = new List<TutorialPoint>();
            var pointList =
                from pointProto in proto.PenPoint
                select new TutorialPoint
                {
                    X = pointProto.X,
                    Y = pointProto.Y
                };

            // Materializes the projection once when it is not already a list, so Any and ToList
            // below work on the same TutorialPoint objects instead of running the query again.
            var list = pointList as IList<TutorialPoint> ?? pointList.ToList();

            if (list.Any())
            {
                result.AddRange(list.ToList());
            }

            return result;
        }
        public static IList<TutorialPoint> GetAllEraserPoints(this StrokeProto proto)
        {
            var result = new List<TutorialPoint>();
            var pointList =
                from pointProto in proto.EraserPoint
                select new TutorialPoint
                {
                    X = pointProto.X,
                    Y = pointProto.Y
                };

            var list = pointList as IList<TutorialPoint> ?? pointList.ToList();

            if (list.Any())
            {
                result.AddRange(list.ToList());
            }

            return result;
        }
    }
}
