/*
 * Strokes belonging to one settable page id.
 */
namespace Tutor.Foundation.Proto.Interface
{
    using System.Collections.Generic;

    public interface IStrokeInfoProto
    {
        int PageId { get; set; }

        List<IStrokeProto> Stroke { get; }
    }
}
