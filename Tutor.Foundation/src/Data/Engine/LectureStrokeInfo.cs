/*
 * Wraps a StrokeInfoProto, creating it on first use, and exposes its page id and strokes; each
 * stroke returned by Stroke() wraps the same StrokeProto held here, so editing it changes this
 * stroke info, while each call builds a new list.
 */
using System.Collections.Generic;
using Tutor.Foundation.Proto.LargeProto;

namespace Tutor.Foundation.Data.Engine
{
    public class LectureStrokeInfo
    {
        private StrokeInfoProto _protoData;
        public StrokeInfoProto ProtoData
        {
            get
            {
                return _protoData ?? (_protoData = new StrokeInfoProto());
            }
            set
            {
                _protoData = value;
            }
        }

        public int PageId
        {
            get { return ProtoData.PageId; }
            set { ProtoData.PageId = value; }

        }
        public IEnumerable<LectureStroke> Stroke()
        {
            if (ProtoData == null)
                return null;

            return ProtoData.GetAllStrokes();
        }
    }
}
