using System.Collections.Generic;
using System.Linq;
using Tutor.Foundation.Proto.LargeProto;

namespace Tutor.Foundation.Data.Engine
{
    /// <summary>
    /// Wraps every StrokeProto of a StrokeInfoProto in a LectureStroke sharing that proto, in
    /// order; the lazy Select result is materialized into a new list, and no strokes gives an empty
    /// list, not null.
    /// </summary>
    internal static class LectureStrokeInfoProtoExtention
    {
        public static IList<LectureStroke> GetAllStrokes(this StrokeInfoProto proto)
        {
            var allStrokes = new List<LectureStroke>();

            var strokeses = proto.Stroke.Select(strokeProto => new LectureStroke {ProtoData = strokeProto});

            var ss = strokeses as IList<LectureStroke> ?? strokeses.ToList();

            if (ss.Any())
                allStrokes.AddRange(ss.ToList());
            return allStrokes;
        }
    }
}
