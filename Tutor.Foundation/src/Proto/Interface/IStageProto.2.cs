/*
 * One class stage: settable start and end times, active and ring flags, and a read-only StageType.
 */
namespace Tutor.Foundation.Proto.Interface
{
    using System;

    public interface IStageProto
    {
        long StartTime { get; set; }

        long EndTime { get; set; }

        bool Active { get; set; }

        StageType Type { get; }

        bool Ring { get; set; }
    }
}
