/*
 * Class stages as a list of IStageProto, with settable current and active stage indexes and a
 * current time.
 */
namespace Tutor.Foundation.Proto.Interface
{
    using System.Collections.Generic;

    public interface IStageInfoProto
    {
        List<IStageProto> Stage { get; }

        int CurrentStageIndex { get; set; }

        int ActiveStageIndex { get; set; }

        long CurrentTime { get; set; }
    }
}
